/*
 * Renders one colour's progress as a grid of line renders. The constructor builds one
 * LineProgressRender per row and per column of the given ColorProgress, and all of them share the
 * same eye controller, grid transform and colour. Every other member forwards to those line
 * renders, so callers drive the whole colour through this object: GenerateGroupRender to build
 * group visuals, OnUpdate each frame, SetVisible, Find to map a GroupProgress back to its render,
 * and Destroy once at the end.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class ColorProgressRender : IRender
    {
        public readonly MosaicEyeController MosaicEyeController;

        public readonly ColorProgress ColorProgress;
        private readonly Transform GridGameObjectTransform;
        private readonly Color Color;
        /// <summary>
        /// One render per row, at the same index as its row progress in
        /// ColorProgress.RowProgressList.
        /// </summary>
        public Array1<LevelRow, LineProgressRender<LevelRow>> RowProgressRender;
        public Array1<LevelColumn, LineProgressRender<LevelColumn>> ColumnProgressRender;
        public ColorProgressRender(MosaicEyeController mosaicEyeController, ColorProgress colorProgress, Transform gridGameObjectTransform, Color color)
        {
            MosaicEyeController = mosaicEyeController;

            ColorProgress = colorProgress;
            GridGameObjectTransform = gridGameObjectTransform;
            Color = color;
            // Sizing the array from the progress list's SetInfo gives it the same index range as
            // the list, so Get(index1) in the loop below is valid for every traversed index.
            RowProgressRender = new Array1<LevelRow, LineProgressRender<LevelRow>>(ColorProgress.RowProgressList.SetInfo);
            foreach (var index1 in RowProgressRender.TraverseIndex())
            {
                RowProgressRender[index1] = new LineProgressRender<LevelRow>(MosaicEyeController, ColorProgress.RowProgressList.Get(index1), GridGameObjectTransform, Color);
            }
            ColumnProgressRender = new Array1<LevelColumn, LineProgressRender<LevelColumn>>(ColorProgress.ColumnProgressList.SetInfo);
            foreach (var index1 in ColumnProgressRender.TraverseIndex())
            {
                ColumnProgressRender[index1] = new LineProgressRender<LevelColumn>(MosaicEyeController, ColorProgress.ColumnProgressList.Get(index1), GridGameObjectTransform, Color);
            }
        }
        public bool Destroyed { get; private set; }

        public void GenerateGroupRender()
        {
            foreach (var lineProgressRender in RowProgressRender)
            {
                lineProgressRender.GenerateGroupRender();
            }
            foreach (var lineProgressRender in ColumnProgressRender)
            {
                lineProgressRender.GenerateGroupRender();
            }
        }

        public void OnUpdate(float elapse)
        {
            // Columns are updated before rows here, the reverse of the order the other forwarding
            // methods use.
            foreach (var lineProgressRender in ColumnProgressRender)
            {
                lineProgressRender.OnUpdate(elapse);
            }
            foreach (var lineProgressRender in RowProgressRender)
            {
                lineProgressRender.OnUpdate(elapse);
            }
        }

        public void SetVisible(bool visible)
        {
            foreach (var lineProgressRender in RowProgressRender)
            {
                lineProgressRender.SetVisible(visible);
            }
            foreach (var lineProgressRender in ColumnProgressRender)
            {
                lineProgressRender.SetVisible(visible);
            }
        }

        /// <summary>
        /// Destroy sets the flag and destroys the line renders it holds.
        /// </summary>
        public void Destroy()
        {
            // The flag turns a second call into a no-op, so this object destroys its line renders
            // at most once.
            if (!Destroyed)
            {
                Destroyed = true;
                foreach (var lineProgressRender in RowProgressRender)
                {
                    lineProgressRender.Destroy();
                }
                foreach (var lineProgressRender in ColumnProgressRender)
                {
                    lineProgressRender.Destroy();
                }
            }
        }

        /// <summary>
        /// Asks each row render first, then each column render, and returns the first non-null
        /// result. If a group were found in both, the row's render wins. Returns null when no line
        /// holds the group.
        /// </summary>
        public GroupProgressRender Find(GroupProgress groupProgress)
        {
            foreach (var lineProgressRender in RowProgressRender)
            {
                var find = lineProgressRender.Find(groupProgress);
                if (find != null)
                {
                    return find;
                }
            }
            foreach (var lineProgressRender in ColumnProgressRender)
            {
                var find = lineProgressRender.Find(groupProgress);
                if (find != null)
                {
                    return find;
                }
            }
            return null;
        }
    }
}

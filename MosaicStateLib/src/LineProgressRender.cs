/*
 * Draws one LineProgress by keeping an array of GroupProgressRender objects that parallels its
 * GroupProgressList. GenerateGroupRender must run before SetVisible, Refresh or Find, because
 * those walk the array without a null check, while OnUpdate and Destroy tolerate it being unset.
 * Rebuilding destroys the previous renders before creating new ones, and every child receives the
 * same eye controller, grid transform and color given to this object. Destroy is guarded so it
 * runs its cleanup only once.
 */
using System;
using System.Linq;
using UnityEngine;
using GuiLib;
using StateMachineDataLib;
using UtilsLib;
using CategoryTheoryLib;

namespace MosaicStateLib
{
    public class LineProgressRender<T> : IRender
    {
        public bool Destroyed { get; private set; }
        public readonly MosaicEyeController MosaicEyeController;
        readonly LineProgress<T> LineProgress;
        readonly Transform GridGameObjectTransform;
        readonly Color Color;
        /// <summary>
        /// Null until the first GenerateGroupRender; slot g holds the render for
        /// GroupProgressList[g] as the list stood when the array was built.
        /// </summary>
        GroupProgressRender[] GroupProgressRender;

        public LineProgressRender(
            MosaicEyeController mosaicEyeController,
            LineProgress<T> lineProgress,
            Transform gridGameObjectTransform,
            Color color)
        {
            MosaicEyeController = mosaicEyeController;
            LineProgress = lineProgress;
            GridGameObjectTransform = gridGameObjectTransform;
            Color = color;
        }

        public void GenerateGroupRender()
        {
            // Old renders are destroyed before the array is replaced, so regenerating after the
            // group list changes leaves no stale objects in the scene.
            if(GroupProgressRender != null)
            {
                foreach(var groupProgressRender in GroupProgressRender)
                {
                    groupProgressRender.Destroy();
                }
            }
            GroupProgressRender = new GroupProgressRender[LineProgress.GroupProgressList.Count];
            foreach(var g in UtilsLib.Helper.Traverse(LineProgress.GroupProgressList.Count))
            {
                GroupProgressRender[g] = new GroupProgressRender(MosaicEyeController, LineProgress.GroupProgressList[g], GridGameObjectTransform, Color);
            }
            // The fresh renders are refreshed at once so they show the current group state without
            // waiting for an outside Refresh call.
            Refresh();
        }

        public void OnUpdate(float elapse)
        {
            if(GroupProgressRender != null)
            {
                foreach(var groupProgressRender in GroupProgressRender)
                {
                    groupProgressRender.OnUpdate(elapse);
                }
            }
        }

        public void SetVisible(bool visible)
        {
            foreach(var groupProgressRender in GroupProgressRender)
            {
                groupProgressRender.SetVisible(visible);
            }
        }

        public void Refresh()
        {
            foreach(var groupProgressRender in GroupProgressRender)
            {
                groupProgressRender.Refresh();
            }
        }

        /// <summary>
        /// Matches by reference against the GroupProgress each render holds; returns null when no
        /// render was built for that group.
        /// </summary>
        public GroupProgressRender Find(GroupProgress groupProgress)
        {
            return GroupProgressRender.FirstOrDefault(g => g.GroupProgress == groupProgress);
        }

        public void Destroy()
        {
            if(Destroyed) return;
            // The flag is set before the children are destroyed; any later call returns at the
            // check above.
            Destroyed = true;
            if(GroupProgressRender != null)
            {
                foreach(var groupProgressRender in GroupProgressRender)
                {
                    groupProgressRender.Destroy();
                }
            }
        }
    }
}

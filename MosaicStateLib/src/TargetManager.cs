/*
 * Draws target markers on the grid. Show takes a centre cell and a set of offsets, destroys the
 * previous markers, and creates a marker prefab on each offset cell that lies inside the level,
 * showing its bright or dark variant to match the theme. The last centre is remembered, so calling
 * Show again with the same centre does nothing; Hide destroys all markers and empties the list.
 */
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class TargetManager
    {
        private readonly LateSettingsManager LateSettingsManager;
        private readonly LevelData LevelData;
        private readonly Transform GridGameObjectTransform;
        private readonly List<GameObject> TargetGameObjectList = new List<GameObject>();

        /// <summary>
        /// Centre of the markers currently shown, compared on each Show call to skip a rebuild.
        /// </summary>
        private Index2<LevelGrid> CenterCellCoord;

        public TargetManager(LevelData levelData, Transform gridGameObjectTransform, LateSettingsManager lateSettingsManager)
        {
            LateSettingsManager = lateSettingsManager;
            LevelData = levelData;
            GridGameObjectTransform = gridGameObjectTransform;
        }

        public void Show(Index2<LevelGrid> centerCellCoord, IEnumerable<IndexDelta2<LevelGrid>> deltaCellCoordList)
        {
            // Only the centre is compared; a different offset set for the same centre is ignored.
            if (!UtilsLib.CompareHelper.IsEqual(centerCellCoord, CenterCellCoord))
            {
                Hide();

                foreach (IndexDelta2<LevelGrid> deltaCellCoord in deltaCellCoordList)
                {
                    Index2<LevelGrid> cellCoord = centerCellCoord.Plus(deltaCellCoord);
                    // Offsets near the grid edge can land outside the level; those cells get no
                    // marker.
                    if (LevelData.InRange(cellCoord))
                    {
                        GameObject gameObject = RenderHelper.CreateGameObject("Gameplay/CellTargetPref");
                        gameObject.transform.SetParent(GridGameObjectTransform);
                        gameObject.transform.localPosition = GridHelper.ToVector3Local(cellCoord, 3);
                        gameObject.transform.localScale = RenderHelper.FloatToScale(1);
                        // Exactly one of the two child variants is active, chosen from DarkTheme
                        // at creation time; markers already shown are not updated if the theme
                        // changes later.
                        RenderHelper.GetChild(gameObject, "Bright").SetActive(!LateSettingsManager.DarkTheme.Value);
                        RenderHelper.GetChild(gameObject, "Dark").SetActive(LateSettingsManager.DarkTheme.Value);
                        TargetGameObjectList.Add(gameObject);
                    }
                }
                // Stored after the rebuild even when no offset cell was in range.
                CenterCellCoord = centerCellCoord;
            }
        }

        public void Hide()
        {
            // Does nothing on an empty list, so Hide is fine to call repeatedly.
            if (TargetGameObjectList.Any())
            {
                foreach (GameObject gameObject in TargetGameObjectList)
                {
                    RenderHelper.DestroyGameObject(gameObject);
                }
                TargetGameObjectList.Clear();
            }
        }
    }
}

/*
 * Animates a diagonal highlight that sweeps across the grid. Accumulated time is wrapped by
 * Helper.Mod with 20 and scaled by 10 to give a sweep value, and each OnUpdate walks two endpoints
 * along the grid edges from that value, offsets them to cell corners, converts them to world space
 * and writes them into a LineRenderer. The line is active only while the sweep lies between 0 and
 * ColumnCount plus RowCount, SetVisible has enabled it, and the endpoints are far enough apart.
 */
using CategoryTheoryLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class LineSpecular
    {
        readonly MosaicSceneHierarchy MosaicSceneHierarchy;
        readonly GameObject GameObject;
        readonly LevelData LevelData;
        /// <summary>
        /// Seconds accumulated by OnUpdate; SetVisible(true) resets it to -10 to restart the sweep.
        /// </summary>
        float Time;
        bool Visible;

        public LineSpecular(
            MosaicSceneHierarchy mosaicSceneHierarchy,
            LevelData levelData)
        {
            LevelData = levelData;
            MosaicSceneHierarchy = mosaicSceneHierarchy;
            GameObject = RenderHelper.CreateGameObject("Gameplay/LineSpecularPref");
            GameObject.transform.SetParent(MosaicSceneHierarchy.GridGameObjectTransform);
            GameObject.transform.localPosition = Vector3.zero;
            GameObject.transform.localScale = RenderHelper.FloatToScale(1);
            GameObject.transform.localRotation = Quaternion.identity;
            // Starts inactive; OnUpdate decides each frame whether to show it.
            GameObject.SetActive(false);
        }

        public void OnUpdate(float elapse)
        {
            Time += elapse;
            var speculatAlpha = GetSpeculatAlpha();
            var speculatPositionA = new Vector2(0, speculatAlpha);
            var speculatPositionB = new Vector2(speculatAlpha, 0);
            // Worked example with ColumnCount 5, RowCount 4 and sweep 6: since 6 > 5, A becomes
            // (1, 5); since 6 > 4, B becomes (4, 2).
            if(speculatAlpha > LevelData.LevelGrid.ColumnCount)
            {
                speculatPositionA = new Vector2(speculatAlpha - LevelData.LevelGrid.ColumnCount, LevelData.LevelGrid.ColumnCount);
            }
            if(speculatAlpha > LevelData.LevelGrid.RowCount)
            {
                speculatPositionB = new Vector2(LevelData.LevelGrid.RowCount, speculatAlpha - LevelData.LevelGrid.RowCount);
            }
            // Outside the range 0 to ColumnCount plus RowCount the sweep is off the grid, so the
            // line is hidden.
            if(speculatAlpha < 0 || speculatAlpha > LevelData.LevelGrid.ColumnCount + LevelData.LevelGrid.RowCount)
            {
                GameObject.SetActive(false);
            }
            else
            {
                if(!Visible)
                {
                    GameObject.SetActive(false);
                }
                else
                {
                    // Each end is shifted back half a cell and nudged by 0.1 in opposite
                    // directions on the two axes, at depth 0.65.
                    var posA = GridHelper.ToVector3Local(speculatPositionA.x - 0.5f + 0.1f, speculatPositionA.y - 0.5f - 0.1f, 0.65f);
                    var posB = GridHelper.ToVector3Local(speculatPositionB.x - 0.5f - 0.1f, speculatPositionB.y - 0.5f + 0.1f, 0.65f);
                    // The line is drawn only when A lies more than 0.3 past B on both x and y in
                    // local space; otherwise it is hidden.
                    if(posA.x > posB.x + 0.3f && posA.y > posB.y + 0.3f)
                    {
                        GameObject.SetActive(true);
                        // Both endpoints go through the scene hierarchy's local-to-world
                        // conversion before being set as LineRenderer points 0 and 1.
                        GameObject.GetComponent<LineRenderer>().SetPosition(0, MosaicSceneHierarchy.LocalPositionToWorldPosition(posA));
                        GameObject.GetComponent<LineRenderer>().SetPosition(1, MosaicSceneHierarchy.LocalPositionToWorldPosition(posB));
                    }
                    else
                    {
                        GameObject.SetActive(false);
                    }
                }
            }
        }

        float GetSpeculatAlpha()
        {
            return (UtilsLib.Helper.Mod(Time, 20) * 10);
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
            if(visible)
            {
                // Restarting from -10 makes each show begin from the same point in the sweep.
                Time = -10;
            }
        }
    }
}

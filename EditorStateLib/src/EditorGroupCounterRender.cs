/*
 * Shows the group count for one row or column in the editor as two text labels on a prefab placed
 * beside the grid. The constructor positions the prefab from the line type and index and binds
 * both labels. SetCount then hides the labels or writes the number, and Destroy removes the prefab
 * on its first call.
 */
namespace EditorStateLib {
    using CategoryTheoryLib;
    using MosaicStateLib;
    using StateMachineDataLib;
    using GuiLib;
    using UnityEngine;

    public class EditorGroupCounterRender<T> : IRender {
        readonly Index1<T> Index;
        readonly GameObject GameObject;
        readonly ITextGui GroupText1;
        readonly ITextGui GroupText2;

        public EditorGroupCounterRender(IStateMachineGf stateMachineGf, LineType lineType, Index1<T> index, GameObject gridGameObject) {
            Index = index;

            GameObject = RenderHelper.CreateGameObject("Gameplay/EditorGroupCounterPref");
            GameObject.transform.SetParent(gridGameObject.transform);
            // The position comes from whether this is a row or a column and from the index value,
            // so all counters of one line type line up along that edge.
            GameObject.transform.localPosition = GridHelper.GetGroupCounterPosition(lineType, index.Value, 1);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1);

            GroupText1 = stateMachineGf.CreateTextGui(RenderHelper.GetChild(GameObject, "GroupText1"));
            GroupText2 = stateMachineGf.CreateTextGui(RenderHelper.GetChild(GameObject, "GroupText2"));
        }

        public bool Destroyed { get; private set; }

        public void SetCount(int count) {
            // A count of zero hides both labels instead of showing 0.
            if (count == 0) {
                GroupText1.SetActive(false);
                GroupText2.SetActive(false);
            } else {
                // Both labels get the same text. Only the second label's color is changed below.
                GroupText1.SetText(count.ToString());
                GroupText2.SetText(count.ToString());
                GroupText1.SetActive(true);
                GroupText2.SetActive(true);

                // Counts of 7 or more turn the second label red, and 1 to 6 set it back to white.
                // For example, 7 shows red and 6 shows white.
                if (count > 6) {
                    GroupText2.SetColor(new UnityEngine.Color(1, 0, 0, 1));
                } else {
                    GroupText2.SetColor(new UnityEngine.Color(1, 1, 1, 1));
                }
            }
        }

        public void Destroy() {
            // Only the prefab object is destroyed. The text GUI wrappers are children of it and
            // are not released separately.
            if (!Destroyed) {
                RenderHelper.DestroyGameObject(GameObject);

                Destroyed = true;
            }
        }
    }
}

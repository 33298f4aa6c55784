/*
 * Drives a progress bar with a fill and three star icons. Set and SetProgressBar only pick
 * targets. OnUpdate advances the fades and the fill and writes them to the GUI, so it must run
 * every frame for changes to show.
 */
using UnityEngine;
using CategoryTheoryLib;
using GuiLib;
using UtilsLib;

namespace MosaicStateLib
{
    public class ProgressBarGui
    {
        readonly MoveableBool Gem1Visible = new MoveableBool(false);
        readonly MoveableBool Gem2Visible = new MoveableBool(false);
        readonly MoveableBool Gem3Visible = new MoveableBool(false);
        readonly MoveableFloat ProgressBarFill = new MoveableFloat(0);
        readonly IGameObjectGui BaseGameObjectGui;
        readonly IGameObjectGui Fill;
        readonly IGameObjectGui Gem1;
        readonly IGameObjectGui Gem2;
        readonly IGameObjectGui Gem3;
        public ProgressBarGui(IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            BaseGameObjectGui = stateMachineGf.CreateGameObjectGui(gameObject);
            Fill = stateMachineGf.CreateGameObjectGui(BaseGameObjectGui.GetChild("Fill"));
            Gem1 = stateMachineGf.CreateGameObjectGui(BaseGameObjectGui.GetChild("Star1").GetChild("StarIcon"));
            Gem2 = stateMachineGf.CreateGameObjectGui(BaseGameObjectGui.GetChild("Star2").GetChild("StarIcon"));
            Gem3 = stateMachineGf.CreateGameObjectGui(BaseGameObjectGui.GetChild("Star3").GetChild("StarIcon"));
        }
        public void OnUpdate(float elapse)
        {
            Gem1Visible.OnUpdate(elapse);
            Gem2Visible.OnUpdate(elapse);
            Gem3Visible.OnUpdate(elapse);
            ProgressBarFill.OnUpdate(elapse);
            Gem1.SetCanvasGroupAlpha(Gem1Visible.ValueFloat);
            Gem2.SetCanvasGroupAlpha(Gem2Visible.ValueFloat);
            Gem3.SetCanvasGroupAlpha(Gem3Visible.ValueFloat);
            // The fill keeps a width of 44, and its other size runs from 44 for an empty bar to
            // 341 for a full one. For example, a fill of 0.6 gives 44 + 0.6 * 297 = 222.2.
            Fill.SetSize(new XVectorDelta2<VirtualScreenSpace>(44, Helper.Interpolate(ProgressBarFill.Current, 44, 341)));
        }
        public void Set(int starCount)
        {
            // Stars are cumulative: a count of 2 shows the first two, 0 or less shows none, and 3
            // or more shows all three.
            Gem1Visible.Set(starCount >= 1);
            Gem2Visible.Set(starCount >= 2);
            Gem3Visible.Set(starCount >= 3);
        }
        public Vector3 GetWorldPosition()
        {
            return BaseGameObjectGui.GetWorldPosition();
        }
        public void SetProgressBar(int value)
        {
            // Progress is counted in fifths, so 5 fills the bar and 3 targets 0.6.
            ProgressBarFill.MoveToWithConstTime(value / 5f, 1f, Helper.Cos);
        }
    }
}

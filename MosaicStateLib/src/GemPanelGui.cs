/*
 * Shows up to three gem icons on a panel according to a star count. The constructor wraps the
 * panel object and its "Gem1" to "Gem3" children. Set only records the target visibility of each
 * gem. OnUpdate must then be called every frame, because it advances each flag and copies its
 * float value into that gem's canvas group alpha.
 */
using UtilsLib;

using GuiLib;

using UnityEngine;


namespace MosaicStateLib
{
  public class GemPanelGui
  {
    private readonly IGameObjectGui BaseGameObjectGui;
    private readonly IGameObjectGui Gem1;
    private readonly IGameObjectGui Gem2;
    private readonly IGameObjectGui Gem3;
    
    /// <summary>
    /// All three flags start false, so no gem is shown before the first Set call.
    /// </summary>
    private readonly MoveableBool Gem1Visible = new MoveableBool (false);
    private readonly MoveableBool Gem2Visible = new MoveableBool (false);
    private readonly MoveableBool Gem3Visible = new MoveableBool (false);

    public GemPanelGui (IStateMachineGf stateMachineGf, GameObject gameObject)
    {
      this.BaseGameObjectGui = stateMachineGf.CreateGameObjectGui (gameObject);
      this.Gem1 = stateMachineGf.CreateGameObjectGui (this.BaseGameObjectGui.GetChild ("Gem1"));
      this.Gem2 = stateMachineGf.CreateGameObjectGui (this.BaseGameObjectGui.GetChild ("Gem2"));
      this.Gem3 = stateMachineGf.CreateGameObjectGui (this.BaseGameObjectGui.GetChild ("Gem3"));
    }

    public void OnUpdate (float elapse)
    {
      // The flags are advanced before their float values are read, so the alpha set below already
      // includes this frame's step.
      this.Gem1Visible.OnUpdate (elapse);
      this.Gem2Visible.OnUpdate (elapse);
      this.Gem3Visible.OnUpdate (elapse);

      this.Gem1.SetCanvasGroupAlpha (this.Gem1Visible.ValueFloat);
      this.Gem2.SetCanvasGroupAlpha (this.Gem2Visible.ValueFloat);
      this.Gem3.SetCanvasGroupAlpha (this.Gem3Visible.ValueFloat);
    }

    public void Set (int starCount)
    {
      // Each gem needs its own threshold. For example, starCount 2 turns on Gem1 and Gem2 and
      // turns off Gem3. Zero or a negative count hides all three, and any count above 3 shows all
      // three.
      this.Gem1Visible.Set (starCount >= 1);
      this.Gem2Visible.Set (starCount >= 2);
      this.Gem3Visible.Set (starCount >= 3);
    }
  }
}

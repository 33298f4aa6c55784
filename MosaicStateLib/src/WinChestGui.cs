/*
 * Wraps a win chest's gem image and its glow effect. The visible flag fixes the starting state:
 * gem white color 1 and glow active, or 0 and inactive. After that the gem changes only through
 * SetWhiteColor, and the glow needs StartGlow plus per-frame OnUpdate calls.
 */
using GuiLib;

using UnityEngine;


namespace MosaicStateLib
{
  public class WinChestGui
  {
    private readonly IGameObjectGui BaseGameObjectGui;
    private readonly IImageGui Gem;
    private readonly GlowGui Glow;

    public WinChestGui (bool visible, IStateMachineGf stateMachineGf, IStateMachineRnd stateMachineRnd, GameObject gameObject)
    {
      this.BaseGameObjectGui = stateMachineGf.CreateGameObjectGui (gameObject);
      this.Gem = stateMachineGf.CreateImageGui (this.BaseGameObjectGui.GetChild ("Gem"));
      this.Gem.SetWhiteColor (visible ? 1 : 0);
      
      // The glow is switched on or off together with the gem's starting white color, so the two
      // match at creation.
      this.Glow = new GlowGui (3, stateMachineGf, stateMachineRnd, this.BaseGameObjectGui.GetChild ("Glow"));
      this.Glow.SetActive (visible);
    }
    
    public void SetWhiteColor (float alpha)
    {
      this.Gem.SetWhiteColor (alpha);
    }
    
    public void OnUpdate (float elapse)
    {
      this.Glow.OnUpdate (elapse);
    }
    
    public void StartGlow ()
    {
      this.Glow.Start ();
    }
  }
}

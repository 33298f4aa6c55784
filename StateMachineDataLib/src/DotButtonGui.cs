/*
 * Wraps an animated button that shows an empty cell background with the dot image for one DotSet
 * index on top, and forwards click, update and position calls to the wrapped button. The
 * constructor assigns no sprites, so Set has to be called to choose the light or dark theme art.
 */
using CategoryTheoryLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;

namespace StateMachineDataLib
{
  public class DotButtonGui
  {
    private readonly IAnimButtonGui Base;
    private readonly IImageGui DotImage;
    private readonly ResourceReferenceManager ResourceReferenceManager;
    private readonly Index1<DotSet> DotIndex;

    public DotButtonGui(
      ResourceReferenceManager resourceReferenceManager,
      Index1<DotSet> dotIndex,
      GameObject gameObject,
      IStateMachineGf stateMachineGf)
    {
      this.Base = stateMachineGf.CreateAnimButtonGui(gameObject);
      this.DotIndex = dotIndex;
      this.ResourceReferenceManager = resourceReferenceManager;
      // The dot image is the child named "DotImage" under the wrapped button's own game object.
      this.DotImage = stateMachineGf.CreateImageGui(((IGameObjectGui) this.Base).GetChild("DotImage"));
    }

    /// <summary>
    /// Both sprite names come from the resource manager keyed by theme, and the dot is also keyed
    /// by DotIndex, so call this again after a theme change.
    /// </summary>
    public void Set(bool darkTheme)
    {
      ((IClickableGui) this.Base).SetSprite(this.ResourceReferenceManager.GetCellEmptySpriteName(darkTheme));
      this.DotImage.SetSprite(this.ResourceReferenceManager.GetDotSpriteName(this.DotIndex, darkTheme));
    }

    public void SetClickAction(UnityAction action, SoundType positiveSoundType) => ((IClickableGui) this.Base).SetClickAction(action, positiveSoundType);

    public void OnUpdate(float elapse) => ((IButtonGui) this.Base).OnUpdate(elapse);

    public XVector2<VirtualScreenSpace> GetLocalVirtualPosition() => ((IGameObjectGui) this.Base).GetLocalVirtualPosition();
  }
}

/*
 * Wraps one language-selection button instantiated from the "Gui/LanguageButtonGui" resource,
 * keeping its list index and language id and placing it under a parent at a virtual position.
 * GetPosition lays the buttons out in a row, and the remaining members forward to the wrapped
 * button.
 */
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;

namespace StateMachineDataLib
{
  public class LanguageButtonGui
  {
    private readonly IButtonGui BaseButtonGui;
    public readonly string LanguageId;
    public readonly int Index;

    public LanguageButtonGui(
      int index,
      string languageId,
      Vector2 position,
      IGameObjectGui parent,
      IStateMachineGf stateMachineGf,
      IStateMachineSm soundManager,
      GameObject gameObject)
    {
      this.BaseButtonGui = stateMachineGf.CreateButtonGui(gameObject);
      this.Index = index;
      this.LanguageId = languageId;
      this.BaseButtonGui.SetVirtualPosition(position);
      this.BaseButtonGui.SetParent(parent);
    }

    public static LanguageButtonGui Create(
      int index,
      string languageId,
      Vector2 position,
      IGameObjectGui parent,
      IStateMachineGf stateMachineGf,
      IStateMachineSm soundManager)
    {
      GameObject gameObject = RenderHelper.CreateGameObject("Gui/LanguageButtonGui");
      return new LanguageButtonGui(index, languageId, position, parent, stateMachineGf, soundManager, gameObject);
    }

    /// <summary>
    /// Buttons sit 230 units apart on one row, so index 2 gives (460, 0); the float parameter also
    /// allows in-between positions such as 1.5 giving (345, 0).
    /// </summary>
    public static Vector2 GetPosition(float index) => new Vector2(230f * index, 0.0f);

    public void SetClickAction(UnityAction action, SoundType positiveSoundType) => this.BaseButtonGui.SetClickAction(action, positiveSoundType);

    public void SetSprite(Sprite sprite) => this.BaseButtonGui.SetSprite(sprite);

    public void SetCanvasGroupAlpha(float alpha) => this.BaseButtonGui.SetCanvasGroupAlpha(alpha);

    public void SetInteractable(bool interactable) => this.BaseButtonGui.SetInteractable(interactable);
  }
}

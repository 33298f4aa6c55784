/*
 * Drives a difficulty picker in which four radio buttons choose a GameplayMode, each with its own
 * localized description, and an OK button reports the choice to a listener. The constructor wraps
 * child widgets found by name under the panel's game object, and Find locates that object in the
 * scene. Show seeds the current mode and calls Refresh, which enables OK only when a mode is
 * chosen and locks the chosen button. SetListener must run before OK is clicked, because the OK
 * action reads the Listener field at click time. OnUpdate must be ticked every frame so the
 * buttons animate.
 */
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;

namespace StateMachineDataLib
{
  public class DifficultyPanelGui : WindowPanelGui
  {
    /// <summary>
    /// The same object passed as the state machine is cast to ILocalizer here, so the cast throws
    /// InvalidCastException if that object does not implement it.
    /// </summary>
    private readonly ILocalizer Localizer;
    private readonly IGameObjectGui CaptionFrame;
    private readonly ITextGui Caption;
    private readonly IRadioButtonGui EasyButton;
    private readonly IRadioButtonGui NormalButton;
    private readonly IRadioButtonGui ExpertButton;
    private readonly IRadioButtonGui ZenButton;
    private readonly ITextGui EasyDescription;
    private readonly ITextGui NormalDescription;
    private readonly ITextGui ExpertDescription;
    private readonly ITextGui ZenDescription;
    private readonly IButtonGui OkButton;
    private IListener Listener;
    /// <summary>
    /// Current selection; it holds the enum default until Show sets it, and each radio click
    /// overwrites it.
    /// </summary>
    private GameplayMode GameplayMode;

    public DifficultyPanelGui(
      IStateMachineGf stateMachineGf,
      IStateMachineStpSmLoc stateMachineStpSmLoc,
      GameObject gameObject)
      : base(stateMachineGf, (IStateMachineSm) stateMachineStpSmLoc, gameObject)
    {
      this.Localizer = (ILocalizer) stateMachineStpSmLoc;
      // The caption text sits under CaptionFrame rather than directly under the panel, so the
      // frame is wrapped first and then searched for "Caption".
      this.CaptionFrame = stateMachineGf.CreateGameObjectGui(this.GetChild("CaptionFrame"));
      this.Caption = stateMachineGf.CreateTextGui(this.CaptionFrame.GetChild("Caption"));
      this.EasyButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyEasyButton, this.GetChild("EasyButton"));
      this.NormalButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyNormalButton, this.GetChild("NormalButton"));
      this.ExpertButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyExpertButton, this.GetChild("ExpertButton"));
      this.ZenButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyZenButton, this.GetChild("ZenButton"));
      this.EasyDescription = stateMachineGf.CreateTextGui(this.GetChild("EasyDescription"));
      this.NormalDescription = stateMachineGf.CreateTextGui(this.GetChild("NormalDescription"));
      this.ExpertDescription = stateMachineGf.CreateTextGui(this.GetChild("ExpertDescription"));
      this.ZenDescription = stateMachineGf.CreateTextGui(this.GetChild("ZenDescription"));
      this.OkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, this.GetChild("OkButton"));
    }

    public static DifficultyPanelGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine)
    {
      GameObject gameObject = RenderHelper.Find("DifficultyPanelGui");
      return new DifficultyPanelGui(stateMachineGf, stateMachine, gameObject);
    }

    public void SetListener(IListener listener)
    {
      this.Listener = listener;
      // Each lambda captures its own mode constant; a radio click only updates local state and
      // refreshes, and the listener is not told until OK is pressed.
      this.EasyButton.SetClickAction(new UnityAction(() => this.OnClick(GameplayMode.Easy)), SoundType.FallingCategoryPanelSoundVolume);
      this.NormalButton.SetClickAction(new UnityAction(() => this.OnClick(GameplayMode.Normal)), SoundType.FallingCategoryPanelSoundVolume);
      this.ExpertButton.SetClickAction(new UnityAction(() => this.OnClick(GameplayMode.Expert)), SoundType.FallingCategoryPanelSoundVolume);
      this.ZenButton.SetClickAction(new UnityAction(() => this.OnClick(GameplayMode.Zen)), SoundType.FallingCategoryPanelSoundVolume);
      // The lambda reads this.GameplayMode when clicked, so the listener receives the latest
      // selection, not the one present when the action was wired.
      this.OkButton.SetClickAction(new UnityAction(() => this.Listener.OnDifficultyWindowClose(this.GameplayMode)), SoundType.FallingCategoryPanelSoundVolume);
    }

    public void RefreshLocalization()
    {
      // The caption and descriptions are plain texts set from the localizer, while the radio
      // buttons refresh themselves from the text keys given at construction.
      this.Caption.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyCaption));
      this.EasyButton.RefreshLocalization();
      this.NormalButton.RefreshLocalization();
      this.ExpertButton.RefreshLocalization();
      this.ZenButton.RefreshLocalization();
      this.EasyDescription.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyEasyDescription));
      this.NormalDescription.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyNormalDescription));
      this.ExpertDescription.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyExpertDescription));
      this.ZenDescription.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.DifficultyZenDescription));
    }

    private void OnClick(GameplayMode gameplayMode)
    {
      this.GameplayMode = gameplayMode;
      this.Refresh();
    }

    /// <summary>
    /// Only the buttons are ticked; the description texts are static and need no update.
    /// </summary>
    public override void OnUpdate(float elapse)
    {
      base.OnUpdate(elapse);
      this.EasyButton.OnUpdate(elapse);
      this.NormalButton.OnUpdate(elapse);
      this.ExpertButton.OnUpdate(elapse);
      this.ZenButton.OnUpdate(elapse);
      this.OkButton.OnUpdate(elapse);
    }

    private void Refresh()
    {
      // Example: after Show(GameplayMode.Normal), OK is interactable, Normal is selected,
      // unavailable and not interactable, and the other three stay available and clickable; with
      // Unsellected, OK is disabled and all four buttons are open.
      this.OkButton.SetInteractable(this.GameplayMode != GameplayMode.Unsellected);
      this.EasyButton.SetAvailable(this.GameplayMode != GameplayMode.Easy);
      this.EasyButton.SetInteractable(this.GameplayMode != GameplayMode.Easy);
      this.EasyButton.SetSelected(this.GameplayMode == GameplayMode.Easy);
      this.NormalButton.SetAvailable(this.GameplayMode != GameplayMode.Normal);
      this.NormalButton.SetInteractable(this.GameplayMode != GameplayMode.Normal);
      this.NormalButton.SetSelected(this.GameplayMode == GameplayMode.Normal);
      this.ExpertButton.SetAvailable(this.GameplayMode != GameplayMode.Expert);
      this.ExpertButton.SetInteractable(this.GameplayMode != GameplayMode.Expert);
      this.ExpertButton.SetSelected(this.GameplayMode == GameplayMode.Expert);
      this.ZenButton.SetAvailable(this.GameplayMode != GameplayMode.Zen);
      this.ZenButton.SetInteractable(this.GameplayMode != GameplayMode.Zen);
      this.ZenButton.SetSelected(this.GameplayMode == GameplayMode.Zen);
    }

    /// <summary>
    /// Passing Unsellected keeps OK disabled until the player picks a mode.
    /// </summary>
    public void Show(GameplayMode gameplayMode)
    {
      this.GameplayMode = gameplayMode;
      this.Refresh();
      this.SetVisible(true);
    }

    public interface IListener
    {
      void OnDifficultyWindowClose(GameplayMode gameplayMode);
    }
  }
}

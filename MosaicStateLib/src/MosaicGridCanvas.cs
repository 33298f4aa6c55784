/*
 * Drives the mosaic grid's overlay canvas, which has a mode toggle button and an eye button.
 * Create builds it from a prefab under a parent, and SetListener wires the mode button's click to
 * the listener. Hover start and end on the eye button come back through IOverListener and are
 * forwarded to the same listener. Every frame OnUpdate fades the whole root from the eye
 * controller's border alpha. SetMode shows the indicator for the current click mode, and
 * RefreshButtonAvaibale syncs the mode button's availability.
 */
using UnityEngine.Events;

using UnityEngine;

using DataBaseLib;

using GuiLib;


namespace MosaicStateLib
{
  public class MosaicGridCanvas
    : GuiLib.Canvas
    , IOverListener
  {
    private readonly MosaicEyeController MosaicEyeController;
    
    private readonly IGameObjectGui Root;
    private readonly ITooltipButtonGui ModeButtonState;
    private readonly IGameObjectGui Mode1;
    private readonly IGameObjectGui Mode2;
    private readonly IButtonGui EyeButton;
  
    /// <summary>
    /// Stays null until SetListener runs. The hover callbacks call it directly, so SetListener has
    /// to come before the eye button can be hovered.
    /// </summary>
    private IListener Listener;

    /// <summary>
    /// Protected so that instances are built through Create, which sets up the prefab object first.
    /// </summary>
    protected MosaicGridCanvas (IStateMachineGf stateMachineGf, MosaicEyeController mosaicEyeController, GameObject gameObject)
    : base (gameObject)
    {
      this.MosaicEyeController = mosaicEyeController;
      
      this.Root = stateMachineGf.CreateGameObjectGui (GetChild ("Root"));
      this.ModeButtonState = stateMachineGf.CreateTooltipButtonGui (LocalizedTextType.TooltipMosaicMode, this.Root.GetChild ("ModeButtonState"));
      this.Mode1 = stateMachineGf.CreateGameObjectGui (this.ModeButtonState.GetChild ("Mode1"));
      this.Mode2 = stateMachineGf.CreateGameObjectGui (this.ModeButtonState.GetChild ("Mode2"));
      this.EyeButton = stateMachineGf.CreateButtonGui (this.Root.GetChild ("EyeButton"));
      // Registers this canvas so the eye button reports hover start and end to OnStartOver and
      // OnEndOver.
      this.EyeButton.SetOverListener (this);
    }
    
    public static MosaicGridCanvas Create (IStateMachineGf stateMachineGf, MosaicEyeController mosaicEyeController, GameObject parent)
    {
      GameObject gameObject = RenderHelper.CreateGameObject ("Gui/MosaicGridCanvasPref");
      gameObject.transform.SetParent (parent.transform);
      // The prefab is scaled down to 0.01 in every axis and centred on the parent.
      gameObject.transform.localScale = RenderHelper.FloatToScale (0.01f);
      gameObject.transform.localPosition = Vector3.zero;
      
      return new MosaicGridCanvas (stateMachineGf, mosaicEyeController, gameObject);
    }

    public void OnUpdate (float elapse)
    {
      this.ModeButtonState.OnUpdate (elapse);
      // The alpha is copied from the controller every frame, so the root follows the eye
      // controller's border fade without any separate notification.
      this.Root.SetCanvasGroupAlpha (this.MosaicEyeController.BorderAlpha);
    }

    public void SetListener (IListener listener)
    {
      this.Listener = listener;
      this.ModeButtonState.SetClickAction (listener.OnGridSwitchModeClick, null, InterfacesLib.SoundType.ButtonClick, InterfacesLib.SoundType.None);
    }
    
    public void SetMode (ClickMode clickMode)
    {
      // SetColor shows only Mode1 and SetDot shows only Mode2. Any other ClickMode value hides
      // both.
      this.Mode1.SetActive (clickMode == ClickMode.SetColor);
      this.Mode2.SetActive (clickMode == ClickMode.SetDot);
    }

    public void OnStartOver () 
    {
      this.Listener.OnGridEyeStartOver ();
    }
    
    public void OnEndOver () 
    {
      this.Listener.OnGridEyeEndOver ();
    }
      
    /// <summary>
    /// This is not called from OnUpdate, so it has to be called again whenever the controller's
    /// ButtonsAvailable may have changed.
    /// </summary>
    public void RefreshButtonAvaibale ()
    {
      this.ModeButtonState.SetAvailable (this.MosaicEyeController.ButtonsAvailable);
    }

    public interface IListener
    {
      void OnGridSwitchModeClick ();
      void OnGridEyeStartOver ();
      void OnGridEyeEndOver ();
    }
  }
}

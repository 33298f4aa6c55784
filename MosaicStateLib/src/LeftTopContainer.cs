using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;


namespace MosaicStateLib
{
	/// <summary>
	/// Wraps a top-left GUI panel holding a mode toggle button with two mode icons and an eye
	/// button, and relays their clicks and hovers to one IListener.
	/// </summary>
	public class LeftTopContainer : IOverListener
	{
		public interface IListener
		{
			void OnGridSwitchModeClick();

			void OnGridEyeStartOver();

			void OnGridEyeEndOver();
		}

		private readonly IGameObjectGui Base;

		private readonly MosaicEyeController MosaicEyeController;

		private readonly ITooltipButtonGui ModeButtonState;

		private readonly IGameObjectGui Mode1;

		private readonly IGameObjectGui Mode2;

		private readonly IButtonGui EyeButton;
		/// <summary>
		/// Stays null until SetListener runs, and OnStartOver and OnEndOver dereference it, so
		/// SetListener must be called before the eye button can be hovered.
		/// </summary>
		private IListener Listener;

		public LeftTopContainer(IStateMachineGf stateMachineGf, MosaicEyeController mosaicEyeController, GameObject gameObject)
		{
			this.Base = stateMachineGf.CreateGameObjectGui(gameObject);
			this.MosaicEyeController = mosaicEyeController;


			// The children are looked up by name, so these names must match the GameObject
			// hierarchy.
			this.ModeButtonState = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipMosaicMode, this.Base.GetChild("ModeButtonState"));

			this.Mode1 = stateMachineGf.CreateGameObjectGui(this.ModeButtonState.GetChild("Mode1"));
			this.Mode2 = stateMachineGf.CreateGameObjectGui(this.ModeButtonState.GetChild("Mode2"));

			this.EyeButton = stateMachineGf.CreateButtonGui(this.Base.GetChild("EyeButton"));
			// Registering this object routes the eye button's hover start and end into OnStartOver
			// and OnEndOver.
			this.EyeButton.SetOverListener(this);
		}

		public void OnUpdate(float elapse)
		{
			// Only the mode button gets per-frame updates here.
			this.ModeButtonState.OnUpdate(elapse);

		}

		public void SetListener(IListener listener)
		{
			this.Listener = listener;

			this.ModeButtonState.SetClickAction(this.Listener.OnGridSwitchModeClick, null, SoundType.DotSwitch, SoundType.Null);
		}

		public void SetMode(ClickMode clickMode)
		{
			// For SetColor or SetDot exactly one icon shows; any other mode hides both.
			this.Mode1.SetActive(clickMode == ClickMode.SetColor);

			this.Mode2.SetActive(clickMode == ClickMode.SetDot);
		}

		public void OnStartOver()
		{
			Listener.OnGridEyeStartOver();
		}

		public void OnEndOver()
		{
			Listener.OnGridEyeEndOver();
		}

		public void RefreshButtonAvaibale()
		{
			// Availability is only read here, so call this again whenever ButtonsAvailable
			// changes.
			this.ModeButtonState.SetAvailable(this.MosaicEyeController.ButtonsAvailable);

		}

		public void SetVirtualPosition(Vector2 pos)
		{
			this.Base.SetVirtualPosition(pos);
		}
	}
}

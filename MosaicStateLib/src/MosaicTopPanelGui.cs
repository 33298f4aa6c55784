/*
 * Drives a top message panel that slides and fades in and out. Show sets localized text and
 * targets full visibility, and Hide targets zero. OnUpdate, which the owner must call each frame,
 * steps a MoveableBool toward that target, keeps the object active only while the value is above
 * zero, uses the value as canvas alpha, and moves the panel vertically by it. Find wraps an
 * existing scene object, and Create instantiates a prefab and parents it to a canvas.
 */
using DataBaseLib;
using GuiLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
	public class MosaicTopPanelGui
	{
		#region Fields
		private readonly IGameObjectGui Base;
		private readonly ITextGui Text;
		private readonly ILocalizer Localizer;
		/// <summary>
		/// Animated visibility, starting at false; its float value drives activity, alpha and
		/// vertical position together.
		/// </summary>
		private readonly MoveableBool Visible = new MoveableBool(false);
		#endregion

		#region Constructor
		public MosaicTopPanelGui(IStateMachineGf stateMachineGf, ILocalizer localizer, GameObject gameObject)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);
			Localizer = localizer;
			Text = stateMachineGf.CreateTextGui(Base.GetChild("Text"));
			Visible.SetSpeed(2.0f);
			// The panel starts hidden and inactive until Show is called and OnUpdate raises the
			// visibility value.
			Base.SetActive(false);
		}

		public static MosaicTopPanelGui Find(IStateMachineGf stateMachineGf, ILocalizer localizer)
		{
			GameObject gameObject = RenderHelper.Find("MosaicTopPanelGui");
			return new MosaicTopPanelGui(stateMachineGf, localizer, gameObject);
		}

		public static MosaicTopPanelGui Create(IStateMachineGf stateMachineGf, ILocalizer localizer, GameObject canvas)
		{
			GameObject gameObject = RenderHelper.CreateGameObject("Gui/MosaicTopPanelGui");
			MosaicTopPanelGui panelGui = new MosaicTopPanelGui(stateMachineGf, localizer, gameObject);
			panelGui.SetParent(canvas);
			return panelGui;
		}
		#endregion

		#region Logic
		public void OnUpdate(float elapse)
		{
			Visible.OnUpdate(elapse);
			// The object is deactivated only once the fade-out reaches zero, so Hide still shows
			// the full fade.
			Base.SetActive(Visible.NoZero());
			Base.SetCanvasGroupAlpha(Visible.ValueFloat);
			if (Visible.NoZero())
			{
				// X stays at 0, and y is interpolated between 1147 and 677 by the visibility
				// value, so the panel slides as it fades.
				Base.SetVirtualPosition(0, Helper.Interpolate(Visible.ValueFloat, 1147, 677));
			}
		}

		public void Hide()
		{
			Visible.Set(false);
		}

		public void Show(LocalizedTextType localizedTextType)
		{
			Visible.Set(true);
			// The text changes at once, even if the panel is still fading out from an earlier
			// message.
			Text.SetText(Localizer.GetLocalizedText(localizedTextType));
		}

		public void SetParent(GameObject go)
		{
			Base.SetParent(go);
		}
		#endregion
	}
}

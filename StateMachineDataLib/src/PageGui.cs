/*
 * A page that fades in and out and fills numbered text panels with localized text. SetPanelText
 * records which text belongs in which panel, and RefreshLocalization writes all of them.
 */
using System.Collections.Generic;
using DataBaseLib;
using GuiLib;
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
	public class PageGui
	{
		private readonly IGameObjectGui Base;
		private readonly IStateMachineGf StateMachineGf;
		private readonly ILocalizer Localizer;
		private readonly MoveableBool Visible = new MoveableBool(false);
		private readonly Dictionary<int, LocalizedTextType> LocalizedTextTypeDictionary =
			new Dictionary<int, LocalizedTextType>();

		public PageGui(
			IStateMachineGf stateMachineGf,
			ILocalizer localizer,
			GameObject gameObject
		)
		{
			Base = stateMachineGf.CreateGameObjectGui(gameObject);
			StateMachineGf = stateMachineGf;
			Localizer = localizer;
			Visible.SetSpeed(3);
		}

		public void OnUpdate(float elapse)
		{
			Visible.OnUpdate(elapse);
			Base.SetCanvasGroupAlpha(Visible.ValueFloat);
			// SetActive runs only when the zero state flips, so a fully faded page is deactivated
			// once and reactivated once per change.
			if (Visible.IsZeroVersion.Changed)
			{
				Base.SetActive(Visible.NoZero());
			}
		}

		public void SetVisible(bool visible)
		{
			Visible.Set(visible);
		}

		public void SetPanelText(int index, LocalizedTextType localizedTextType)
		{
			// Dictionary.Add throws on a repeated index.
			LocalizedTextTypeDictionary.Add(index, localizedTextType);
		}

		public void RefreshLocalization()
		{
			foreach (var keyValue in LocalizedTextTypeDictionary)
			{
				var panel = StateMachineGf.CreateGameObjectGui(Base.GetChild("Panel" + keyValue.Key));
				var text = StateMachineGf.CreateTextGui(panel.GetChild("Text"));

				var oldSize = panel.GetVirtualSize();
				// Index 2 maps to the child Panel2. Its text box is made 50 by 20 smaller than the
				// panel before the text is fitted.
				text.SetVirtualSize(oldSize - new Vector2(50, 20));
				text.SetTextFitHeight(Localizer.GetLocalizedText(keyValue.Value), 30);
			}
		}
	}
}

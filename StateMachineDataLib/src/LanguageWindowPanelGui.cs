/*
 * Shows a row of language flag buttons, highlights the chosen one and reports it to a listener
 * when OK is pressed. The constructor builds one LanguageButtonGui per configured language and
 * sizes the window, SetListener wires every click, and RefreshSelectedLanguage syncs the highlight
 * with SettingsManager. Two animated indexes drive the layout: CurrentLanguageIndex scrolls the
 * row when more than four languages need arrows, and SelectedLanguageIndex slides the Selection
 * marker. OnUpdate turns both into positions and alphas each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UtilsLib;
using Component = UnityEngine.Component;

namespace StateMachineDataLib
{
	public class LanguageWindowPanelGui : WindowPanelGui
	{
		public interface IListener
		{
			void OnSelectLanguage(string languageId);
		}

		/// <summary>
		/// Above this many languages the panel switches to scrolling mode, with a 1900 wide window,
		/// arrow buttons and fading of buttons by distance.
		/// </summary>
		private const int ConstLanguageCount = 4;

		private readonly ILocalizer Localizer;

		private readonly SettingsManager SettingsManager;

		/// <summary>
		/// Scroll position in button indexes. It starts at 1, the lowest value CanMoveLeft allows,
		/// so the row opens scrolled fully left.
		/// </summary>
		private readonly MoveableInt CurrentLanguageIndex = new MoveableInt();
		private readonly MoveableInt SelectedLanguageIndex = new MoveableInt();

		private readonly IGameObjectGui ScrollArea;
		private readonly IGameObjectGui ScrollPanel;

		private readonly IButtonGui LeftButton;
		private readonly IButtonGui RightButton;
		private readonly MoveableBool LeftButtonVisible = new MoveableBool(false);
		private readonly MoveableBool RightButtonVisible = new MoveableBool(false);

		private readonly List<LanguageButtonGui> LanguageButtonGuiList = new List<LanguageButtonGui>();
		private readonly IGameObjectGui Selection;
		/// <summary>
		/// Null until RefreshSelectedLanguage or a language click sets it, and OnOkClick reads it.
		/// </summary>
		private LanguageButtonGui SelectedLanguageButtonGui;
		private readonly IButtonGui OkButton;
		private readonly ITextGui Caption;

		private IListener Listener;

		//-----------------------------------------------------------------------------------------
		public LanguageWindowPanelGui(
			ApplicationConfig applicationConfig,
			SettingsManager settingsManager,
			AssetBundleManager assetBundleManager,
			IStateMachineGf stateMachineGf,
			IStateMachineStpSmLoc stateMachineStpSmLoc,
			GameObject gameObject) : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
		{
			Localizer = stateMachineStpSmLoc;

			SettingsManager = settingsManager;

			ScrollArea = stateMachineGf.CreateGameObjectGui(GetChild("ScrollArea"));
			ScrollPanel = stateMachineGf.CreateGameObjectGui(ScrollArea.GetChild("ScrollPanel"));

			LeftButton = stateMachineGf.CreateButtonGui(ScrollArea.GetChild("LeftButton"));
			RightButton = stateMachineGf.CreateButtonGui(ScrollArea.GetChild("RightButton"));

			Selection = stateMachineGf.CreateGameObjectGui(ScrollPanel.GetChild("Selection"));

			OkButton = stateMachineGf.CreateButtonGui(GetChild("OkButton"));
			Caption = stateMachineGf.CreateTextGui(GetChild("Caption"));

			// A button's index is its position in UsedLanguageList, and the same index places it
			// inside ScrollPanel.
			foreach (var item in applicationConfig.UsedLanguageList.TraverseWithIndex())
			{
				var languageId = item.Object;
				LanguageButtonGuiList.Add(LanguageButtonGui.Create(item.Index, languageId,
					LanguageButtonGui.GetPosition(item.Index),
					ScrollPanel, stateMachineGf, stateMachineStpSmLoc));
			}

			foreach (var languageButtonGui in LanguageButtonGuiList)
			{
				// The flag sprite is looked up by the language id together with "flag", so each
				// used language needs a matching LocalizationFlag asset.
				var sprite = assetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag,
					languageButtonGui.LanguageId, "flag");
				languageButtonGui.SetSprite(sprite);
			}

			CurrentLanguageIndex.Set(1);

			if (NeedArrow() == false)
			{
				SetSize(new XVectorDelta2<VirtualScreenSpace>(1300, 650));
			}
			else
			{
				SetSize(new XVectorDelta2<VirtualScreenSpace>(1900, 650));
			}
		}

		/// <summary>
		/// Click actions are attached only here, so the arrows, OK and flag buttons do nothing
		/// until a listener is set.
		/// </summary>
		public void SetListener(IListener listener)
		{
			Listener = listener;

			LeftButton.SetClickAction(OnLeftClick, SoundType.ButtonOption);
			RightButton.SetClickAction(OnRightClick, SoundType.ButtonOption);
			OkButton.SetClickAction(OnOkClick, SoundType.ButtonOption);
			foreach (var languageButtonGui in LanguageButtonGuiList)
			{
				// Since C# 5 each foreach iteration has its own variable, so each closure reports
				// the button that was pressed.
				languageButtonGui.SetClickAction(() => OnLanguageClick(languageButtonGui), SoundType.ButtonOption);
			}
		}


		public void RefreshLocalization()
		{
			Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.LanguageTab));
		}

		/// <summary>
		/// First throws if no button matches the saved language id. The scroll index only moves
		/// forward, through Set rather than the Shift used by the arrows, until the selection is at
		/// most one past it: selected 5 from current 1 stops at 4.
		/// </summary>
		public void RefreshSelectedLanguage()
		{
			SelectedLanguageButtonGui =
				LanguageButtonGuiList.First(l => l.LanguageId == SettingsManager.LanguageId.Value);
			SelectedLanguageIndex.Set(SelectedLanguageButtonGui.Index);
			while (SelectedLanguageIndex.CurrentInt - CurrentLanguageIndex.CurrentInt > 1)
			{
				CurrentLanguageIndex.Set(CurrentLanguageIndex.CurrentInt + 1);
			}

			RefreshButtonVisible();
		}

		/// <summary>
		/// The marker moves toward the clicked button. In scrolling mode the row then shifts one
		/// arrow step at a time while the clicked index is more than one away from
		/// CurrentLanguageIndex.
		/// </summary>
		private void OnLanguageClick(LanguageButtonGui languageButtonGui)
		{
			SelectedLanguageButtonGui = languageButtonGui;
			SelectedLanguageIndex.MoveTo(languageButtonGui.Index, 1, Helper.Slow);
			if (NeedArrow())
			{
				while (SelectedLanguageButtonGui.Index - CurrentLanguageIndex.CurrentInt > 1)
				{
					OnRightClick();
				}

				while (SelectedLanguageButtonGui.Index - CurrentLanguageIndex.CurrentInt < -1)
				{
					OnLeftClick();
				}
			}
		}

		/// <summary>
		/// Needs SetListener and a selected button first, because both start null.
		/// </summary>
		private void OnOkClick()
		{
			Listener.OnSelectLanguage(SelectedLanguageButtonGui.LanguageId);
		}

		private void OnLeftClick()
		{
			if (CanMoveLeft())
			{
				CurrentLanguageIndex.Shift(-1, 1, Helper.Slow);
				RefreshButtonVisible();
			}
		}

		private void OnRightClick()
		{
			if (CanMoveRight())
			{
				CurrentLanguageIndex.Shift(+1, 1, Helper.Slow);
				RefreshButtonVisible();
			}
		}

		private bool CanMoveLeft()
		{
			return CurrentLanguageIndex.CurrentInt > 1 && NeedArrow();
		}

		/// <summary>
		/// Right scrolling is allowed while the index is below count minus 2, so with 6 languages
		/// arrow clicks keep it within 1 to 3. Without arrows neither direction is allowed.
		/// </summary>
		private bool CanMoveRight()
		{
			return CurrentLanguageIndex.CurrentInt - LanguageButtonGuiList.Count < -2 && NeedArrow();
		}

		private void RefreshButtonVisible()
		{
			var left = CanMoveLeft();
			var right = CanMoveRight();
			LeftButtonVisible.Set(left);
			LeftButton.SetInteractable(left);
			RightButtonVisible.Set(right);
			RightButton.SetInteractable(right);

			foreach (var languageButtonGui in LanguageButtonGuiList)
			{
				// Buttons more than two indexes from the scroll position are disabled, in line
				// with GetAlpha fading them to zero by distance 2.4.
				var interactable = Math.Abs(languageButtonGui.Index - CurrentLanguageIndex.CurrentInt) <= 2;
				languageButtonGui.SetInteractable(interactable);
			}
		}

		private bool NeedArrow()
		{
			return LanguageButtonGuiList.Count > ConstLanguageCount;
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);

			if (VisibleValue.IsZero())
			{
				return;
			}

			LeftButtonVisible.OnUpdate(elapse);
			RightButtonVisible.OnUpdate(elapse);
			LeftButton.OnUpdate(elapse);
			RightButton.OnUpdate(elapse);
			CurrentLanguageIndex.OnUpdate(elapse);
			SelectedLanguageIndex.OnUpdate(elapse);

			// Float values let the marker and its alpha follow the animation between buttons.
			Selection.SetVirtualPosition(LanguageButtonGui.GetPosition(SelectedLanguageIndex.CurrentFloat));
			Selection.SetCanvasGroupAlpha(GetAlpha(SelectedLanguageIndex.CurrentFloat));
			if (NeedArrow())
			{
				// The panel is offset by the negated scroll index. Without arrows it uses the
				// negated middle index instead, for example -1 for three languages, and it never
				// scrolls.
				ScrollPanel.SetVirtualPosition(LanguageButtonGui.GetPosition(-CurrentLanguageIndex.CurrentFloat));
			}
			else
			{
				ScrollPanel.SetVirtualPosition(
					LanguageButtonGui.GetPosition(-(LanguageButtonGuiList.Count - 1f) / 2f));
			}

			OkButton.OnUpdate(elapse);

			LeftButton.SetCanvasGroupAlpha(LeftButtonVisible.ValueFloat);
			RightButton.SetCanvasGroupAlpha(RightButtonVisible.ValueFloat);

			foreach (var languageButtonGui in LanguageButtonGuiList)
			{
				languageButtonGui.SetCanvasGroupAlpha(GetAlpha(languageButtonGui.Index));
			}
		}

		/// <summary>
		/// Full alpha within one index of the scroll position, then a fade toward 0.3 up to
		/// distance 2, toward 0 up to 2.4, and 0 beyond that. Without arrows it is always 1.
		/// </summary>
		public float GetAlpha(float index)
		{
			if (NeedArrow() == false)
			{
				return 1;
			}

			var value = Mathf.Abs(index - CurrentLanguageIndex.CurrentFloat);
			if (value < 1)
			{
				return 1;
			}

			if (value < 2)
			{
				return Helper.Interpolate(Helper.BackInterpolate(value, 1, 2), 1, 0.3f);
			}

			if (value < 2.4f)
			{
				return Helper.Interpolate(Helper.BackInterpolate(value, 2, 2.4f), 0.3f, 0);
			}

			return 0;
		}
	}
}

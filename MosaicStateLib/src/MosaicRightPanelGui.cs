/*
 * Builds the mosaic's right panel from child objects found by name, sizes it for the level grid,
 * and forwards button clicks to an IListener or to the settings panel. Each OnUpdate advances
 * every child widget and sets the panel alpha to its own fade level times
 * MosaicEyeController.Visible. Color-button state is kept in ColorCount, Monochrome and
 * SelectedColorButtonIndex. SetButtonCount stores ColorCount, and RefreshColorButtonAvailable
 * reads it, so the count must be set before selection or availability is refreshed. SetListener
 * has to be called after construction, because no button reacts to clicks before it.
 */
using StateMachineDataLib;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UtilsLib;
using Color = UnityEngine.Color;
using IButtonGui = GuiLib.IButtonGui;
using IGameObjectGui = GuiLib.IGameObjectGui;
using IStateMachineGf = GuiLib.IStateMachineGf;
using ITooltipButtonGui = GuiLib.ITooltipButtonGui;
using RenderHelper = GuiLib.RenderHelper;
using Slider = UnityEngine.UI.Slider;
using SoundType = InterfacesLib.SoundType;
	
namespace MosaicStateLib
{
	public class MosaicRightPanelGui
	{
		readonly IGameObjectGui Base;
		readonly MosaicEyeController MosaicEyeController;
		readonly ITooltipButtonGui RestartButton;
		readonly ITooltipButtonGui CloseButton;
		readonly MoveableBool Visible = new MoveableBool(true);
		readonly Array1<LevelColorSlot, ColorButtonGui> ColorButton;
		readonly IGameObjectGui BonusContainer;
		readonly IGameObjectGui BonusLife;
		readonly IGameObjectGui MusicMode1, MusicMode2;
		readonly IButtonGui MusicButton, ThemeButton;
		readonly ITextGui BonusLifeCount;
		readonly IGameObjectGui ColorButtonContainer;
		readonly Dictionary<BonusType, BonusGui> BonusGui = new Dictionary<BonusType, BonusGui>();
		readonly ProgressBarGui ProgressBarGui;
		readonly LeftTopContainer LeftTopContainer;
		readonly IGameObjectGui Pocket1;
		readonly IGameObjectGui Pocket2;
		readonly IGameObjectGui ImageWhiteFrame;
		readonly SpriteReferenceMono SpriteReferenceMono;
		readonly SettingsPanelGui SettingsPanelGui;
		/// <summary>
		/// X midpoint of the first two color buttons, read once in the constructor. With button x
		/// positions -60 and 60 it is 0. SetButtonCount moves the last button of an odd count to
		/// this x.
		/// </summary>
		readonly float ColorButtonCenterX;
		/// <summary>
		/// Number of color buttons in use. RefreshColorButtonAvailable only touches buttons whose
		/// index is below this count.
		/// </summary>
		int ColorCount;
		/// <summary>
		/// True after SwitchColorMonochrome and false after SwitchColorButton. While true, no color
		/// button is selected and every button in use is hidden.
		/// </summary>
		bool Monochrome;
		
		public Index1<LevelColorSlot> SelectedColorButtonIndex { get; private set; }

		public MosaicRightPanelGui(IStateMachineGf stateMachineGf,
			IStateMachineStpSmLoc stateMachine,
			IStateMachineRnd stateMachineRnd,
			SettingsPanelGui settingsPanelGui, 
			MosaicEyeController mosaicEyeController,
			FocusManager focusManager,
			LevelData levelData, 
			GameObject gameObject)
		{
			Base                      = stateMachineGf.CreateGameObjectGui(gameObject);
			SettingsPanelGui          = settingsPanelGui;
			MosaicEyeController       = mosaicEyeController;
			SpriteReferenceMono       = Base.GameObject.GetComponent<SpriteReferenceMono>();

			RestartButton             = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipMosaicRestart,    Base.GetChild("RestartButton"));
			CloseButton               = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipMosaicClose,      Base.GetChild("CloseButton"));

			ColorButtonContainer      = stateMachineGf.CreateGameObjectGui(Base.GetChild("ColorButtonContainer"));
			ColorButton               = new Array1<LevelColorSlot, ColorButtonGui>(SetInfoHelper.LevelColorSlot);
			var colorButtonIndexArray = ColorButton.TraverseIndex();

			// Each color slot needs a child named "ColorButton_" followed by that slot's index
			// inside ColorButtonContainer, so the scene must provide one for every slot.
			foreach(var index in colorButtonIndexArray)
			{
				ColorButton.Set(index, new ColorButtonGui(LocalizedTextType.TooltipMosaicColor,
						stateMachineGf, ColorButtonContainer.GetChild("ColorButton_" + 
						index)));
			}

			// This step needs at least two color slots, because it reads the positions at internal
			// indices 0 and 1.
			var position0 = ColorButton[ColorButton.SetInfo.FromInternalIndex(0)].GetVirtualPosition();
			var position1 = ColorButton[ColorButton.SetInfo.FromInternalIndex(1)].GetVirtualPosition();

			ColorButtonCenterX = (position0.x + position1.x) / 2f;

			BonusContainer            = stateMachineGf.CreateGameObjectGui(Base.GetChild("BonusContainer"));
			BonusGui.Add(BonusType.Eye,  new BonusGui(LocalizedTextType.TooltipMosaicBonus, 
				stateMachineGf, this.MosaicEyeController, BonusContainer.GetChild("BonusButton_0")));
			BonusGui.Add(BonusType.Area, new BonusGui(LocalizedTextType.TooltipMosaicBonus, 
				stateMachineGf, this.MosaicEyeController, BonusContainer.GetChild("BonusButton_1")));
			BonusLife                 = stateMachineGf.CreateGameObjectGui(Base.GetChild("BonusLife"));
			BonusLifeCount            = stateMachineGf.CreateTextGui(BonusLife.GetChild("LifeCount"));
			ThemeButton               = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipTilesAndPalette,           BonusContainer.GetChild("ThemeButton"));
			MusicButton               = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipMusicEnabled, BonusContainer.GetChild("MusicButton"));
			MusicMode1                = stateMachineGf.CreateGameObjectGui(MusicButton.GetChild("MusicMode1"));
			MusicMode2                = stateMachineGf.CreateGameObjectGui(MusicButton.GetChild("MusicMode2"));
			Pocket1                   = stateMachineGf.CreateGameObjectGui(Base.GetChild("Pocket1"));
			Pocket2                   = stateMachineGf.CreateGameObjectGui(Base.GetChild("Pocket2"));
			ImageWhiteFrame           = stateMachineGf.CreateGameObjectGui(Base.GetChild(nameof(ImageWhiteFrame)));

			// Every color button starts as not completed.
			foreach(var i in colorButtonIndexArray) SetColorButtonComplete(i, false);

			ProgressBarGui            = new ProgressBarGui(stateMachineGf, Base.GetChild("ProgressBarGui"));

			LeftTopContainer          = new LeftTopContainer(stateMachineGf, 
				mosaicEyeController, Base.GetChild("LeftTopContainer"));

			// No color is selected at first, so no button matches this index when selection is
			// refreshed.
			SelectedColorButtonIndex  = LevelColorSlot.EmptyColor();

			Visible.SetSpeed(1, 3);

			// Pocket1 is shown only for a 10x10 grid and Pocket2 only for a 10x15 grid. Any other
			// size shows neither.
			Pocket1.SetActive(levelData.LevelGrid.RowCount == 10 && levelData.LevelGrid.ColumnCount == 10);
			Pocket2.SetActive(levelData.LevelGrid.RowCount == 10 && levelData.LevelGrid.ColumnCount == 15);
			
			// Panel width depends on the column count: 10 columns give 1510, 15 give 1873, and any
			// other count gives 2200. The frame is always 390 narrower, so these become 1120, 1483
			// and 1810.
			var panelWidth      = 
				levelData.LevelGrid.ColumnCount == 10 ? 1510 :
				levelData.LevelGrid.ColumnCount == 15 ? 1873 :
				2200;

			var panelHeight     = 1370;

			var frameWidth      = panelWidth - 390;

			// A grid with 10 rows gets frame height 1045 and LeftTopContainer y -145. Any other
			// row count gets 1320 and -113.
			var frameHeight     =
				levelData.LevelGrid.RowCount == 10 ? 1045 :
				1320;

			var x               = 248;

			var y               =
				levelData.LevelGrid.RowCount == 10 ? -145 :
				-113;
			
			ImageWhiteFrame.SetSize(new XVectorDelta2<VirtualScreenSpace>(frameWidth, frameHeight));
			Base.SetSize(new XVectorDelta2<VirtualScreenSpace>(panelWidth, panelHeight));

			LeftTopContainer.SetVirtualPosition(new Vector2(x, y));
		}

		public void SetListener(IListener listener)
		{
			// The slot index is copied into a local for each iteration, so each button's click
			// passes its own index to OnColorButtonClick.
			foreach(var pair in ArrayHelper.TraverseWithSetIndex(ColorButton))
			{
				var index = pair.Index;
				pair.Object.SetClickAction(() => listener.OnColorButtonClick(index), null, SoundType.Click, SoundType.None);
			}

			BonusGui[BonusType.Eye] .SetClickAction(listener.OnEyeButtonClick,     SoundType.Click);
			BonusGui[BonusType.Area].SetClickAction(listener.OnAreaButtonClick,    SoundType.Click);
			RestartButton           .SetClickAction(listener.OnRestartButtonClick, SoundType.Click);
			CloseButton             .SetClickAction(listener.OnCloseButtonClick,   SoundType.Click);
			// The music button goes to SettingsPanelGui instead of the listener.
			MusicButton             .SetClickAction(OnMusicButtonClick,            SoundType.Click);
			ThemeButton             .SetClickAction(listener.OnThemeButtonClick,   SoundType.Click);
			// IListener extends LeftTopContainer.IListener, so the same listener also handles the
			// left-top buttons.
			LeftTopContainer        .SetListener(listener);
		}

		public static MosaicRightPanelGui Find(IStateMachineGf stateMachineGf,
			IStateMachineStpSmLoc stateMachine, 
			IStateMachineRnd stateMachineRnd,
			SettingsPanelGui settingsPanelGui,
			MosaicEyeController mosaicEyeController, 
			FocusManager focusManager,
			LevelData levelData)
		{
			var gameObject = RenderHelper.Find(nameof(MosaicRightPanelGui));
			
			return new MosaicRightPanelGui(stateMachineGf, stateMachine, stateMachineRnd, 
				settingsPanelGui, mosaicEyeController, focusManager, levelData, gameObject);
		}

		public void OnUpdate(float elapse)
		{
			Visible.OnUpdate(elapse);

			RestartButton.       OnUpdate(elapse);
			CloseButton.         OnUpdate(elapse);
			ProgressBarGui.      OnUpdate(elapse);
			ThemeButton.         OnUpdate(elapse);
			MusicButton.         OnUpdate(elapse);
			LeftTopContainer.    OnUpdate(elapse);

			// The panel is only fully opaque when both its own fade and the eye controller's
			// Visible factor are at 1.
			Base.SetCanvasGroupAlpha(Visible.ValueFloat * MosaicEyeController.Visible);

			// Active state is applied only when Visible's zero state changes, not every frame.
			if(Visible.IsZeroVersion.Changed)
			{
				Base.SetActive(Visible.ValueBool);
			}

			foreach(var bonusGui in BonusGui.Values) bonusGui.OnUpdate(elapse);
			foreach(var colorButton in ColorButton)  colorButton.OnUpdate(elapse);
		}

		public void SetButtonCount(int count)
		{
			ColorCount = count;

			// index1 is the first slot past the buttons in use. Slots below it are shown and the
			// rest are hidden.
			var index1 = ColorButton.SetInfo.FromInternalIndex(count);

			foreach(var pair in ArrayHelper.TraverseWithSetIndex(ColorButton))
			{
				var visible = pair.Index < index1;
				pair.Object.SetActive(visible);
			}

			// An odd count leaves one button without a partner in its row, so it is moved to the
			// center x. With count 3, internal slots 0 to 2 are shown and slot 2 is centered. With
			// count 0, the count is even and nothing moves.
			if(count % 2 == 1)	// repositioning last color button
			{
				var minus1 = index1.Plus(-1);
				var position = ColorButton[minus1].GetVirtualPosition();
				position.x = ColorButtonCenterX;
				ColorButton[minus1].SetVirtualPosition(position);
			}
		}

		public void SetButtonColor(Index1<LevelColorSlot> index, Index1<PaletteSlot> colorCrystal)
		{
			ColorButton.Get(index).SetSprite(SpriteReferenceMono.GetSprite(colorCrystal.GetPanelSpriteName()));
		}

		public void SetBonus(BonusType bonusType, BonusState bonusState)
		{
			var bonus = BonusGui[bonusType];

			bonus.Set(bonusState);
		}

		public void SetBonusLifeVisible(bool visible)
		{
			BonusGui[BonusType.Area].SetActive(visible);
			BonusGui[BonusType.Eye] .SetActive(visible);
			BonusLife               .SetActive(visible);
		}

		public void SetProgressBar(int star)
		{
			ProgressBarGui.SetProgressBar(star);
		}

		public void SetLife(int life)
		{
			// A negative life value leaves the counter blank instead of showing a number.
			if(life < 0)
			{
				BonusLifeCount.SetText(string.Empty);
	}
			else
			{
				BonusLifeCount.SetText(life.ToString());
			}
		}

		public void SelectBonus(BonusType bonusType)
		{
			// The matching key is selected and every other bonus is deselected. If the type is not
			// a key, all bonuses end up deselected.
			foreach(var pair in BonusGui)
			{
				var selected = pair.Key == bonusType;
				pair.Value.SetSelected(selected);
			}
		}

		public void SwitchColorMonochrome()
		{
			Monochrome = true;
			RefreshColorButtonSelection();
			RefreshColorButtonAvailable();
		}

		public void SwitchColorButton(Index1<LevelColorSlot> index)
		{
			Monochrome = false;

			SelectedColorButtonIndex = index;
			RefreshColorButtonSelection();
			RefreshColorButtonAvailable();
		}

		void RefreshColorButtonSelection()
		{
			foreach(var pair in ArrayHelper.TraverseWithSetIndex(ColorButton))
			{
				if(Monochrome)
				{
					pair.Object.SetSelection(false);
					}
				else
				{
					var selected = pair.Index == SelectedColorButtonIndex;
					pair.Object.SetSelection(selected);
	}
			}
		}

		/// <summary>
		/// A button in use is hidden in monochrome mode. Otherwise it is shown, and it is only
		/// clickable if it is not completed, not currently selected, and
		/// MosaicEyeController.ButtonsAvailable allows buttons. Slots at or beyond ColorCount are
		/// left as SetButtonCount set them.
		/// </summary>
		void RefreshColorButtonAvailable()
		{
			var index1 = ColorButton.SetInfo.FromInternalIndex(ColorCount);

			foreach(var pair in ArrayHelper.TraverseWithSetIndex(ColorButton))
			{
				var index     = pair.Index;
				var gui       = pair.Object;

				if(index < index1)
				{
					var selected  = index == SelectedColorButtonIndex;
					var completed = gui.Completed;
					
					if(Monochrome)
		{
						gui.SetActive(false);
			}
			else
			{
						gui.SetAvailable(!completed && !selected && MosaicEyeController.ButtonsAvailable);
						gui.SetActive(true);
					}
				}
			}
		}

		public void SetColorButtonComplete(Index1<LevelColorSlot> colorIndex, bool value)
		{
			ColorButton[colorIndex].SetCompletion(value);
		}

		/// <summary>
		/// Star and Life have no bonus button of their own; they point to the progress bar
		/// and the life counter. Any other type must be a key in BonusGui.
		/// </summary>
		public Vector3 GetBonusGuiWorldPosition(BonusType bonusType)
		{
			switch(bonusType)
			{
				case BonusType.Star: return ProgressBarGui.GetWorldPosition();
				case BonusType.Life: return BonusLife.GetWorldPosition();
				default: return BonusGui[bonusType].GetWorldPosition();
			}
		}

		public void Hide()
		{
			Visible.Set(false);
		}

		public void RefreshButtonsAvailable()
		{
			RefreshColorButtonAvailable();
			LeftTopContainer.RefreshButtonAvaibale();
		}

		public void SetMode(ClickMode clickMode)
		{
			LeftTopContainer.SetMode(clickMode);
		}

		public void SetStarCount(int starCount)
		{
			ProgressBarGui.Set(starCount);
		}

		public void SetColorButtonFlash(Maybe<Index1<LevelColorSlot>> colorIndexMaybe)
		{
			foreach(var index in ColorButton.TraverseIndex())
			{
				// When the Maybe is empty, every button has flashing turned off. When it holds an
				// index, only that button flashes.
				if(colorIndexMaybe.IsJust && colorIndexMaybe.Value == index)
				{
					ColorButton[index].SetFlashEnable(true);
}
				else
{
					ColorButton[index].SetFlashEnable(false);
				}
			}
		}

		void OnMusicButtonClick()
		{
			SettingsPanelGui.OnMusicButtonClick();
		}

		public void RefreshMusicEnabled(bool enabled)
		{
			// Exactly one of the two music icons is active at a time, chosen by the enabled flag.
			MusicMode1.SetActive( enabled);
			MusicMode2.SetActive(!enabled);
		}

		public interface IListener : LeftTopContainer.IListener
		{
			void OnColorButtonClick(Index1<LevelColorSlot> index);
			void OnEyeButtonClick();
			void OnAreaButtonClick();
			void OnCloseButtonClick();
			void OnRestartButtonClick();
			void OnThemeButtonClick();
		}
	}
}

/*
 * Builds one level box from a prefab and places it inside the given parent according to its
 * sublevel index, five boxes to a line. Set chooses one of four frames from the sublevel state and
 * from whether this is the last sublevel, and it also sets stars, caption, cover and tooltip.
 * SetLevelData draws a colored picture from the level's cell colors and scales it to a fixed area.
 * The box keeps the asset, resource and GUI factories it was built with, so that later calls can
 * load sprites and create picture cells.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine.Events;
using UnityEngine;
using UtilsLib;
using System;
using System.Runtime.CompilerServices;
using InterfacesLib;

namespace LevelMenuStateLib
{
    public class LevelBoxGui
    {
        /// <summary>
        /// This is the root button made from the prefab, and every other part is a named child
        /// under it or under one of its frames.
        /// </summary>
        private readonly ITooltipAnimButtonGui BaseTooltipAnimButtonGui;
        private readonly IStateMachineAbm StateMachineAbm;
        private readonly IStateMachineGf StateMachineGf;
        private readonly IStateMachineRrm StateMachineRrm;
        /// <summary>
        /// Filled by SetLevelData, which appends one entry for each non-empty cell every time it
        /// runs.
        /// </summary>
        private readonly List<PictureColorGui> PictureColorGuiList = new List<PictureColorGui>();
        private readonly IImageGui UnlockedMosaicFrame;
        private readonly IImageGui UnlockedPuzzleFrame;
        private readonly IImageGui LockedMosaicFrame;
        private readonly IImageGui LockedPuzzleFrame;
        private readonly ITextGui Caption;
        private readonly IGameObjectGui PictureFrame;
        private readonly IGameObjectGui MosaicUncompled;
        private readonly IGameObjectGui PuzzleUncompled;
        private readonly IGameObjectGui StarFrame1;
        private readonly IGameObjectGui StarFrame2;
        private readonly IGameObjectGui StarFrame3;
        private readonly IGameObjectGui StarIcon1;
        private readonly IGameObjectGui StarIcon2;
        private readonly IGameObjectGui StarIcon3;
        private readonly IImageGui PuzzleImage;
        private readonly ILocalizer Localizer;
        private readonly IGameObjectGui PictureCenter;
        private readonly IGameObjectGui PictureCorner;
        /// <summary>
        /// Set stores this value and SetPuzzleImage reads it to build the sprite name.
        /// </summary>
        public LevelNumber LevelNumber;

        private LevelBoxGui(
            IGameObjectGui parent,
            Vector2 vposition,
            IStateMachineAbm stateMachineAbm,
            IStateMachineRrm stateMachineRrm,
            IStateMachineGf stateMachineGf, 
            IStateMachineStpSmLoc stateMachineStpSmLoc, 
            GameObject gameObject)
        {
             // Stars, caption, picture and mosaic cover sit under UnlockedMosaicFrame; the puzzle
             // image and puzzle cover sit under UnlockedPuzzleFrame; the two locked frames have no
             // children used here.
             BaseTooltipAnimButtonGui = stateMachineGf.CreateTooltipAnimButtonGui(LocalizedTextType.TooltipLevelMenuPlay, gameObject);
             this.StateMachineAbm = stateMachineAbm;
             this.StateMachineGf = stateMachineGf;
             this.StateMachineRrm = stateMachineRrm;
             this.Localizer = stateMachineStpSmLoc;

             UnlockedMosaicFrame = stateMachineGf.CreateImageGui(BaseTooltipAnimButtonGui.GetChild("UnlockedMosaicFrame"));
             Caption = stateMachineGf.CreateTextGui(UnlockedMosaicFrame.GetChild("Caption"));
             StarFrame1 = stateMachineGf.CreateGameObjectGui(UnlockedMosaicFrame.GetChild("StarFrame1"));
             StarFrame2 = stateMachineGf.CreateGameObjectGui(UnlockedMosaicFrame.GetChild("StarFrame2"));
             StarFrame3 = stateMachineGf.CreateGameObjectGui(UnlockedMosaicFrame.GetChild("StarFrame3"));
             StarIcon1 = stateMachineGf.CreateGameObjectGui(StarFrame1.GetChild("StarIcon"));
             StarIcon2 = stateMachineGf.CreateGameObjectGui(StarFrame2.GetChild("StarIcon"));
             StarIcon3 = stateMachineGf.CreateGameObjectGui(StarFrame3.GetChild("StarIcon"));
             PictureFrame = stateMachineGf.CreateGameObjectGui(UnlockedMosaicFrame.GetChild("PictureFrame"));
             MosaicUncompled = stateMachineGf.CreateGameObjectGui(UnlockedMosaicFrame.GetChild("MosaicUncompled"));
             PictureCenter = stateMachineGf.CreateGameObjectGui(UnlockedMosaicFrame.GetChild("PictureCenter"));
             // Picture cells are parented to PictureCorner, which sits inside PictureCenter. This
             // lets SetLevelData shift the corner and scale the center separately.
             PictureCorner = stateMachineGf.CreateGameObjectGui(PictureCenter.GetChild("PictureCorner"));

             UnlockedPuzzleFrame = stateMachineGf.CreateImageGui(BaseTooltipAnimButtonGui.GetChild("UnlockedPuzzleFrame"));
             PuzzleImage = stateMachineGf.CreateImageGui(UnlockedPuzzleFrame.GetChild("PuzzleImage"));
             PuzzleUncompled = stateMachineGf.CreateGameObjectGui(UnlockedPuzzleFrame.GetChild("PuzzleUncompled"));

             LockedMosaicFrame = stateMachineGf.CreateImageGui(BaseTooltipAnimButtonGui.GetChild("LockedMosaicFrame"));
             LockedPuzzleFrame = stateMachineGf.CreateImageGui(BaseTooltipAnimButtonGui.GetChild("LockedPuzzleFrame"));

             // The virtual position comes from GetPosition in Create and is applied before the box
             // is attached to its parent.
             BaseTooltipAnimButtonGui.SetVirtualPosition(vposition);
             BaseTooltipAnimButtonGui.SetParent(parent);
        }

        public static LevelBoxGui Create(
            IGameObjectGui parent, 
            Index1<SublevelSet> index, 
            IStateMachineAbm stateMachineAbm,
            IStateMachineRrm stateMachineRrm,
            IStateMachineGf stateMachineGf, 
            IStateMachineStpSmLoc stateMachine)
        {
            // Each call makes a new instance from the prefab.
            var gameObject = RenderHelper.CreateGameObject("Gui/LevelBoxGui");
            return new LevelBoxGui(
                parent, 
                GetPosition(index),
                stateMachineAbm, 
                stateMachineRrm, 
                stateMachineGf, 
                stateMachine, 
                gameObject);
        }

        private static Vector2 GetPosition(Index1<SublevelSet> index)
        {
            // Example: internal index 7 gives 7 / 5 = 1 and 7 % 5 = 2, so it is the third box on
            // the second line. The value named row sets x, and the value named column sets y.
            int column = SetInfoHelper.SublevelSet.GetInternalIndex(index) / 5;
            int row = SetInfoHelper.SublevelSet.GetInternalIndex(index) % 5;
            // x is interpolated between -840 and 840 using a count of 5, and y between 260 and
            // -265 using a count of 2.
            return new Vector2(
                Helper.Interpolate(row, 5, -840, 840),
                Helper.Interpolate(column, 2, 260, -265));
        }

        public void SetClickAction(UnityAction actionOk, UnityAction actionFail, SoundType positiveSoundType, SoundType negativeSoundType)
        {
            // The fail action and the negative sound are used while the button is unavailable,
            // which SetStateType sets.
            BaseTooltipAnimButtonGui.SetClickAction(actionOk, actionFail, positiveSoundType, negativeSoundType);

        }

        public void Set(string mosaicName, SublevelStateType stateType, int starCount, LevelNumber levelNumber)
        {
            // The level number is stored first because SetPuzzleImage, called at the end, reads
            // it.
            LevelNumber = levelNumber;
            var levelNumberString = GameplayHelper.GetSublevelTotalNumber(levelNumber);
            
            // Only the last sublevel index counts as the puzzle box; every other index is a mosaic
            // box.
            var isPuzzle = levelNumber.Sublevel == SetInfoHelper.SublevelSet.MaxIndex;
            SetStateType(stateType, isPuzzle);
            // The mosaic name is shown only for Completed sublevels, and otherwise the caption is
            // emptied. The text is fitted to a height of 45.
            Caption.SetTextFitHeight(stateType == SublevelStateType.Completed ? mosaicName : string.Empty, 45);
            // Stars are cumulative. A starCount of 2 shows icons 1 and 2 and hides 3; 0 or less
            // hides all three, and 3 or more shows all three.
            StarIcon1.SetActive(starCount >= 1);
            StarIcon2.SetActive(starCount >= 2);
            StarIcon3.SetActive(starCount >= 3);
            // The uncompleted cover and the picture are opposites, so a Completed box shows its
            // picture and any other state shows the cover.
            MosaicUncompled.SetActive(stateType != SublevelStateType.Completed);
            PictureCenter.SetActive(stateType == SublevelStateType.Completed);

            // The tooltip is set for every state, with {level_number} replaced by the total
            // sublevel number.
            var text = Localizer.GetLocalizedText(LocalizedTextType.LevelBoxGuiUnlockedMosaicTooltip);
            text = text.Replace("{level_number}", levelNumberString);
            BaseTooltipAnimButtonGui.SetTooltipText(text);

            PictureCenter.SetActive(stateType == SublevelStateType.Completed);
            
            // The puzzle picture is loaded only for a Completed puzzle box. Otherwise it is left as
            // it was.
            if (isPuzzle && stateType == SublevelStateType.Completed)
            {
                SetPuzzleImage();
            }
        }

        private void SetPuzzleImage()
        {
            // The asset name is built from the episode value of LevelNumber through Digit2, so Set
            // must have stored the level number first.
            var sprite = StateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.BackgroundsAssets, $"puzzle_{LevelNumber.Episode.Value.Digit2()}_small");
            PuzzleImage.SetSprite(sprite);
            PuzzleImage.SetActive(true);
        }

        public void OnUpdate(float elapse)
        {
            BaseTooltipAnimButtonGui.OnUpdate(elapse);
        }

        /// <summary>
        /// For any state, exactly one of the four frames is active. Only a Locked box is
        /// unavailable, and clicks on it go to the fail action.
        /// </summary>
        public void SetStateType(SublevelStateType stateType, bool isPuzzle)
        {
            // Example: an Unlocked puzzle box shows only UnlockedPuzzleFrame plus the uncompleted
            // overlay, and a Completed puzzle box shows the same frame without the overlay.
            UnlockedMosaicFrame.SetActive(stateType != SublevelStateType.Locked && !isPuzzle);
            UnlockedPuzzleFrame.SetActive(stateType != SublevelStateType.Locked && isPuzzle);
            LockedMosaicFrame.SetActive(stateType == SublevelStateType.Locked && !isPuzzle);
            LockedPuzzleFrame.SetActive(stateType == SublevelStateType.Locked && isPuzzle);
            // The puzzle's "uncompleted" overlay appears only in the Unlocked state.
            PuzzleUncompled.SetActive(stateType == SublevelStateType.Unlocked && isPuzzle);
            BaseTooltipAnimButtonGui.SetAvailable(stateType != SublevelStateType.Locked);
        }

        /// <summary>
        /// Called separately from Set. The cells drawn here are visible only after Set has
        /// activated PictureCenter for a Completed box.
        /// </summary>
        public void SetLevelData(LevelData levelData)
        {
            // Only non-empty cells get a picture cell. Each one is placed by its grid index under
            // PictureCorner and colored from the level's crystal color array.
            foreach (var index in levelData.CellColor.TraverseIndex())
            {
                if (levelData.CellColor[index].NotEmptyColor())
                {
                    var color = levelData.ColorCrystalArray[levelData.CellColor[index]];
                    var colorGui = PictureColorGui.Create(
                        GameplayHelper.LevelMenuCrystalIndex,
                        color,
                        PictureCorner,
                        index,
                        StateMachineRrm,
                        StateMachineGf);
                    this.PictureColorGuiList.Add(colorGui);
                }
            }

            // Centers the grid on PictureCenter: for 5 columns and 3 rows the corner goes to
            // (-(5-1)/2, (3-1)/2) * 10 = (-20, 10).
            PictureCorner.SetVirtualPosition(new Vector2(-(levelData.LevelGrid.ColumnCount - 1) / 2.0f, (levelData.LevelGrid.RowCount - 1) / 2.0f) * 10);
            // Scales the grid to a space of 24 by 19 cells. For example, 12 columns and 19 rows
            // give a scale of 2 by 1. The division is done in float, so a zero count gives an
            // infinite scale instead of an exception.
            PictureCenter.SetScale((float)24 / levelData.LevelGrid.ColumnCount, (float)19 / levelData.LevelGrid.RowCount);
        }
    }
}

/*
 * Declares the effect and view calls that mosaic gameplay drives: bonus panel refreshes, cell
 * redraws, waves and grid shakes, texts and messages, win and lose screens, completion effects for
 * lines, groups and figures, explosions, electric links and star counts. IMosaicFxController
 * extends the narrower IFireworkFxController, so any mosaic controller can also be passed where
 * only fireworks are needed. Several effect calls return an IFxObject or FigureFxObject, which
 * lets the caller keep a handle on the created effect.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public interface IFireworkFxController
    {
        IFxObject Fireworks(int type);
    }

    public interface IMosaicFxController: IFireworkFxController
    {
        IStateMachineSm StateMachineSm { get; }
        void RefreshPanel(BonusType bonusType, int value, bool animate);
        void RefreshBonus(BonusType bonusType, BonusState bonusState);
        void SelectBonus(BonusType selectedBonusType);
        void RefreshCell(Index2<LevelGrid> cell, bool animation, bool playSound);
        void SetColorCompletion(Index1<LevelColorSlot> colorIndex, bool value);
        void SwitchColor(Index1<LevelColorSlot> colorIndex, bool clearGrid);
        /// <summary>
        /// The PositionModificatorType picks the shape of the shift; WavePositionModificator is the
        /// Wave form.
        /// </summary>
        void AddWave(Index2<LevelGrid> cellCoord, float amplitude, PositionModificatorType positionModificatorType);
        void AddGridShake();
        void ShowGrid();
        void ShowText(LocalizedTextType localizedTextType);
        void ShowMessage(LocalizedTextType localizedTextType);
        void ShowGameLose();
        void ShowGameWin(int star, TimeSpan timeSpan, int errorCount);
        void ShowGridResult(int phase, bool openBonusMusic);
        void ShowCell(Index2<LevelGrid> cellCoord, Vector2 shift, float timeout);
        FigureFxObject SetFigureCompletion(FigureProgress figureProgress);
        IFxObject SetGroupCompletion(GroupProgress groupProgress);
        void RemoveGroupCompletion(GroupProgress groupProgress);
        /// <summary>
        /// ZenLineCompleteFxProcessRender calls this once, when its process starts.
        /// </summary>
        void SetLineCompletedIcon(LineType lineType, int index, ZenResult zenResult);
        IFxObject AddExplosion(Index2<LevelGrid> cellCoord, ExplosionType explosionType);
        /// <summary>
        /// Takes two cells, one for each end of the effect.
        /// </summary>
        IFxObject AddElectro(Index2<LevelGrid> cellCoord1, Index2<LevelGrid> cellCoord2);
        void Start();
        void Restart();
        void SetState(LevelProgress.StateType state);
        void SetStarCount(int starCount);
        /// <summary>
        /// Maybe allows the call to be made with no colour at all.
        /// </summary>
        void SetColorButtonFlash(Maybe<Index1<LevelColorSlot>> colorIndexMaybe);
    }
}

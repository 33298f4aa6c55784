/*
 * Builds the episode selection grid. EpisodeBoxContainerGui wraps a scene object found by name and
 * takes its Container and BackButton children. It then creates one EpisodeBoxGui for each member
 * of SetInfoHelper.EpisodeSet; each box is spawned from a prefab, placed according to its index
 * and given its episode caption as its tooltip. Each frame, the container forwards OnUpdate to
 * every box. No clicks do anything until SetListener is called, which routes each box's active and
 * inactive clicks, along with the box's index, and the back button to a single IListener.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;

namespace EpisodeMenuStateLib
{
    public class EpisodeBoxContainerGui
    {
        private readonly IGameObjectGui Base;
        private readonly IButtonGui BackButton;
        /// <summary>
        /// Holds one slot for each member of SetInfoHelper.EpisodeSet; it is public so the
        /// controller can walk it and call Set on each box.
        /// </summary>
        public readonly Array1<EpisodeSet, EpisodeBoxGui> EpisodeBoxGuiArray;
        private readonly IGameObjectGui Container;

        private EpisodeBoxContainerGui(IStateMachineAbm stateMachineAbm, IStateMachineDb stateMachineDb, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            Container = stateMachineGf.CreateGameObjectGui(Base.GetChild("Container"));
            BackButton = stateMachineGf.CreateButtonGui(Base.GetChild("BackButton"));
            EpisodeBoxGuiArray = new Array1<EpisodeSet, EpisodeBoxGui>(SetInfoHelper.EpisodeSet);
            // Boxes are built from the last index to the first. Each box is still stored in its
            // own slot by index, so this order changes only the sequence in which boxes are
            // created and parented to Container.
            foreach (var index in EpisodeBoxGuiArray.TraverseIndex().Reverse())
                EpisodeBoxGuiArray[index] = EpisodeBoxGui.Create(stateMachineDb.GetEpisodeCaption(index), stateMachineAbm, stateMachineGf, stateMachine, Container, index);
        }

        /// <summary>
        /// Depends on an object named EpisodeBoxContainerGui already being present in the scene.
        /// </summary>
        public static EpisodeBoxContainerGui Find(IStateMachineAbm stateMachineAbm, IStateMachineDb stateMachineDb, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine)
        {
            var gameObject = RenderHelper.Find("EpisodeBoxContainerGui");
            return new EpisodeBoxContainerGui(stateMachineAbm, stateMachineDb, stateMachineGf, stateMachine, gameObject);
        }

        public void OnUpdate(float elapse)
        {
            foreach (var episodeBoxGui in EpisodeBoxGuiArray)
                episodeBoxGui.OnUpdate(elapse);
        }

        public void SetListener(IListener listener)
        {
            foreach (var episodeBoxGuiIndexPair in EpisodeBoxGuiArray.TraverseWithSetIndex())
            {
                // Copied into a local so each pair of click closures keeps its own episode index.
                var index = episodeBoxGuiIndexPair.Index;
                episodeBoxGuiIndexPair.Object.SetClickAction(() => listener.OnEpisodeButtonClick(index),
                    () => listener.OnEpisodeButtonClickInactive(index), SoundType.PositiveClick, SoundType.NegativeClick);
            }
            BackButton.SetClickAction(listener.OnBackButtonClick, SoundType.PositiveClick);
        }

        public interface IListener
        {
            void OnEpisodeButtonClick(Index1<EpisodeSet> index);
            void OnEpisodeButtonClickInactive(Index1<EpisodeSet> index);
            void OnBackButtonClick();
        }
    }

    /// <summary>
    /// One episode tile: an animated button with a tooltip, spawned from the Gui/EpisodeBoxGui
    /// prefab, whose image, lock, index text, three stars and blue star children are toggled by
    /// Set.
    /// </summary>
    public class EpisodeBoxGui
    {
        private readonly ITooltipAnimButtonGui BaseTooltipAnimButtonGui;
        private readonly ILocalizer Localizer;
        private readonly Index1<EpisodeSet> EpisodeIndex;
        private readonly IImageGui EpisodeImage;
        private readonly IGameObjectGui Background;
        private readonly IGameObjectGui Lock;
        private readonly IGameObjectGui Star1;
        private readonly IGameObjectGui Star2;
        private readonly IGameObjectGui Star3;
        private readonly IGameObjectGui StarBlue;
        private readonly ITextGui EpisodeIndexText;

        private EpisodeBoxGui(IGameObjectGui parent, Index1<EpisodeSet> episodeIndex, string tooltip, Vector2 vposition, IStateMachineAbm stateMachineAbm, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine, GameObject gameObject)
        {
            BaseTooltipAnimButtonGui = stateMachineGf.CreateTooltipAnimButtonGui(LocalizedTextType.Episode, gameObject);
            EpisodeIndex = episodeIndex;
            // Because this is an explicit cast, it throws InvalidCastException if the state
            // machine object does not also implement ILocalizer.
            Localizer = (ILocalizer)stateMachine;
            BaseTooltipAnimButtonGui.SetVirtualPosition(vposition);
            BaseTooltipAnimButtonGui.SetParent(parent);
            BaseTooltipAnimButtonGui.SetTooltipText(tooltip);
            EpisodeImage = stateMachineGf.CreateImageGui(BaseTooltipAnimButtonGui.GetChild("EpisodeImage"));
            Background = stateMachineGf.CreateGameObjectGui(BaseTooltipAnimButtonGui.GetChild("Background"));
            Lock = stateMachineGf.CreateGameObjectGui(BaseTooltipAnimButtonGui.GetChild("Lock"));
            EpisodeIndexText = stateMachineGf.CreateTextGui(BaseTooltipAnimButtonGui.GetChild("EpisodeIndexText"));
            Star1 = stateMachineGf.CreateGameObjectGui(BaseTooltipAnimButtonGui.GetChild("Star1"));
            Star2 = stateMachineGf.CreateGameObjectGui(BaseTooltipAnimButtonGui.GetChild("Star2"));
            Star3 = stateMachineGf.CreateGameObjectGui(BaseTooltipAnimButtonGui.GetChild("Star3"));
            StarBlue = stateMachineGf.CreateGameObjectGui(BaseTooltipAnimButtonGui.GetChild("StarBlue"));

            // The sprite is loaded only once, at construction, from the backgrounds asset bundle.
            EpisodeImage.SetSprite(stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.BackgroundsAssets, GetEpisodeImageSpriteName(episodeIndex)));
        }

        public static EpisodeBoxGui Create(string tooltip, IStateMachineAbm stateMachineAbm, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachine, IGameObjectGui parent, Index1<EpisodeSet> index)
        {
            var gameObject = RenderHelper.CreateGameObject("Gui/EpisodeBoxGui");
            return new EpisodeBoxGui(parent, index, tooltip, GetPosition(index), stateMachineAbm, stateMachineGf, stateMachine, gameObject);
        }

        private static string GetEpisodeImageSpriteName(Index1<EpisodeSet> index) => string.Format("episode_{0}", Helper.Digit2(index.Value));

        /// <summary>
        /// Lays tiles out five to a row by internal index. For example, index 7 gives row 1, column
        /// 2, and index 12 gives row 2, column 2. Any index of 15 or more gives row 3, which both
        /// helpers reject with ImpossibleCaseException.
        /// </summary>
        private static Vector2 GetPosition(Index1<EpisodeSet> index)
        {
            var vindex = SetInfoHelper.EpisodeSet.GetInternalIndex(index);
            var row = vindex / 5;
            var column = vindex % 5;

            return new Vector2(GetColumnX(row, column), GetRowY(row));
        }

        /// <summary>
        /// Fixed y coordinate for each row; row 0 has the highest y.
        /// </summary>
        private static float GetRowY(int row)
        {
            switch (row)
            {
                case 0: return 470;
                case 1: return 60;
                case 2: return -360;
                default: throw new ImpossibleCaseException();
            }
        }

        private static float GetColumnX(int row, int column)
        {
            switch (row)
            {
                // Rows 0 and 1 pass five columns and the x range -790 to 830 to
                // Helper.Interpolate.
                case 0: return Helper.Interpolate(column, 5, -790, 830);
                case 1: return Helper.Interpolate(column, 5, -790, 830);
                case 2: return Helper.Interpolate(column, 4, -600, 600); //интерполяция с четырьмя колонками
                default: throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Locking hides the image, shows the lock, disables the tooltip and marks the button
        /// unavailable, but the index text is written in every case. Stars light cumulatively: a
        /// value of 2 shows Star1 and Star2 only, 0 or less shows none, and anything above 3 shows
        /// all three.
        /// </summary>
        public void Set(EpisodeStateType episodeStateType, int star, bool puzzleCompleted)
        {
            // Only EpisodeLocked locks the box; every other state leaves it open.
            var isLocked = episodeStateType == EpisodeStateType.EpisodeLocked;
            BaseTooltipAnimButtonGui.SetEnableTooltip(!isLocked);
            EpisodeImage.SetActive(!isLocked);
            Lock.SetActive(isLocked);

            var episodeIndexValue = EpisodeIndex.ToString();
            EpisodeIndexText.SetText(episodeIndexValue);
            BaseTooltipAnimButtonGui.SetAvailable(!isLocked);

            Star1.SetActive(star >= 1);
            Star2.SetActive(star >= 2);
            Star3.SetActive(star >= 3);
            // Depends only on puzzleCompleted, not on the star count or the lock state.
            StarBlue.SetActive(puzzleCompleted);
        }

        public void OnUpdate(float elapse)
        {
            BaseTooltipAnimButtonGui.OnUpdate(elapse);
        }

        public void SetClickAction(UnityAction actionOk, UnityAction actionFail, SoundType positiveSoundType, SoundType negativeSoundType)
        {
            BaseTooltipAnimButtonGui.SetClickAction(actionOk, actionFail, positiveSoundType, negativeSoundType);
        }
    }
}

/*
 * Builds the level menu's framed panel from an object that already exists in the scene. It wraps
 * the frame, caption, back button and film button, and creates one level box per sublevel inside
 * the container. A fade value drives the frame's canvas alpha and switches the frame's active
 * state. Callers obtain it through Find, call SetListener to wire the clicks, and then call
 * OnUpdate every frame; SetVisible only changes the fade target.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine.Events;
using UnityEngine;
using UtilsLib;
using System.Linq;
using System;
using System.Runtime.CompilerServices;
using InterfacesLib;

namespace LevelMenuStateLib
{
    public class LevelBoxContainerGui
    {
        /// <summary>
        /// Receives the panel's clicks. Level clicks carry the index of the box that was pressed
        /// and are split by whether that box was available.
        /// </summary>
        public interface IListener
        {
            void OnLevelButtonClick(Index1<SublevelSet> index);
            void OnLevelButtonClickInactive(Index1<SublevelSet> index);
            void OnBackButtonClick();
            void OnFilmButtonClick();
        }

        private readonly IGameObjectGui BaseGameObjectGui;
        private readonly IListener Listener;
        private readonly IGameObjectGui Container;
        /// <summary>
        /// Indexed by sublevel and completely filled in the constructor; each entry is a box
        /// created under Container.
        /// </summary>
        public readonly Array1<SublevelSet, LevelBoxGui> LevelBoxGuiArray;
        /// <summary>
        /// Fade state that starts at false. Its float value sets the frame alpha in OnUpdate, and
        /// its zero state decides whether the frame is active.
        /// </summary>
        private readonly MoveableBool Visible = new MoveableBool(false);
        private readonly IButtonGui BackButton;
        private readonly ITooltipButtonGui FilmButton;
        private readonly IGameObjectGui BrownFrame;
        private readonly IGameObjectGui CaptionFrame;
        private readonly ITextGui Caption;

        private LevelBoxContainerGui(
            Index1<EpisodeSet> episodeIndex,
            IStateMachineAbm stateMachineAbm, 
            IStateMachineRrm stateMachineRrm, 
            IStateMachineDb stateMachineDb, 
            IStateMachineGf stateMachineGf, 
            IStateMachineStpSmLoc stateMachine, 
            GameObject gameObject)
        {
            // Every part is found by name, so the scene object must hold BrownFrame, which in turn
            // holds Container, CaptionFrame (with Caption inside), BackButton and FilmButton.
            BaseGameObjectGui = stateMachineGf.CreateGameObjectGui(gameObject);
            BrownFrame = stateMachineGf.CreateGameObjectGui(BaseGameObjectGui.GetChild("BrownFrame"));
            Container = stateMachineGf.CreateGameObjectGui(BrownFrame.GetChild("Container"));
            CaptionFrame = stateMachineGf.CreateGameObjectGui(BrownFrame.GetChild("CaptionFrame"));
            Caption = stateMachineGf.CreateTextGui(CaptionFrame.GetChild("Caption"));
            BackButton = stateMachineGf.CreateButtonGui(BrownFrame.GetChild("BackButton"));
            FilmButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipLevelMenuFilm, BrownFrame.GetChild("FilmButton"));

            LevelBoxGuiArray = new Array1<SublevelSet, LevelBoxGui>(SetInfoHelper.SublevelSet);
            // Boxes are created from the last sublevel index down to the first. Each box's place
            // on screen comes from its own index, not from this order.
            foreach (var index in LevelBoxGuiArray.TraverseIndex().Reverse())
            {
                LevelBoxGuiArray[index] = LevelBoxGui.Create(Container, index, stateMachineAbm, stateMachineRrm, stateMachineGf, stateMachine);
            }

            // Both speed arguments are 3, and the target is set to true, so the panel starts
            // moving away from its initial false value as soon as it is constructed.
            Visible.SetSpeed(3, 3);
            Visible.Set(true);
            // The episode caption is fitted to a width of 80.
            Caption.SetTextFitWidth(stateMachineDb.GetEpisodeCaption(episodeIndex), 80);
        }

        public static LevelBoxContainerGui Find(
            Index1<EpisodeSet> episodeIndex
            ,
            IStateMachineAbm stateMachineAbm, 
            IStateMachineRrm stateMachineRrm, 
            IStateMachineDb stateMachineDb, 
            IStateMachineGf stateMachineGf, 
            IStateMachineStpSmLoc stateMachine)
        {
            // Finds the existing scene object by name instead of instantiating a prefab, unlike
            // the level boxes, which are created.
            var gameObject = RenderHelper.Find("LevelBoxContainerGui");
            return new LevelBoxContainerGui(episodeIndex, stateMachineAbm, stateMachineRrm, stateMachineDb, stateMachineGf, stateMachine, gameObject);
        }

        public void OnUpdate(float elapse)
        {
            // The fade is advanced before its value is read, so the alpha set below already
            // includes this frame's step.
            Visible.OnUpdate(elapse);
            foreach (var levelBoxGui in this.LevelBoxGuiArray)
            {
                levelBoxGui.OnUpdate(elapse);
            }
            FilmButton.OnUpdate(elapse);
            BrownFrame.SetCanvasGroupAlpha(Visible.ValueFloat);
            // The frame's active state is changed only when Visible's zero state changes, not on
            // every frame. The frame is active exactly while Visible is not zero.
            if (Visible.IsZeroVersion.Changed)
            {
                BrownFrame.SetActive(Visible.NoZero());
            }
        }

        public void SetListener(IListener listener)
        {
            // Clicks reach the listener only after this call; the constructor wires no actions.
            BackButton.SetClickAction(listener.OnBackButtonClick, SoundType.MenuClick);
            FilmButton.SetClickAction(listener.OnFilmButtonClick, SoundType.MenuClick);

            foreach (var pair in LevelBoxGuiArray.TraverseWithSetIndex())
            {
                // Each pair of closures captures the index of its own box, so a click reports the
                // box that was pressed.
                var index = pair.Index;
                // The first action runs for an available box with the normal click sound. The
                // second runs for an unavailable box with the failed sound, and SetStateType
                // decides which case applies.
                pair.Object.SetClickAction(
                    () => { listener.OnLevelButtonClick(index); },
                    () => { listener.OnLevelButtonClickInactive(index); },
                    SoundType.MenuClick,
                    SoundType.MenuClickFailed);
            }
        }

        public void SetVisible(bool visible)
        {
            // Only the target changes here; the alpha and the frame's active state follow over
            // later OnUpdate calls.
            Visible.Set(visible);
        }
    }
}

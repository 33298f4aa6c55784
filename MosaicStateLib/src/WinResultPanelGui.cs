/*
 * Drives the level-won panel. The constructor binds the child widgets, builds three big star icons
 * and one WinLevelGui per sublevel of the current episode from saved progress, hides the panel,
 * and hides the next-level button on the last sublevel of the last episode. Show fills the time
 * and error texts, stores the star count and starts the intro. OnUpdate then chains animators:
 * intro, one big star per earned star with a sound each, then a fade-in of the current sublevel
 * marker when that sublevel was not yet completed. A MoveableBool fades the panel and mosaic frame
 * in.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using UtilsLib;
using InterfacesLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class WinResultPanelGui
    {
        public interface IListener
        {
            void OnWinResultOkButtonClick();
            void OnWinResultMenuButtonClick();
        }

        private readonly IGameObjectGui Base;
        /// <summary>
        /// Number of big star frames, bound to children BigStarFrame1 to BigStarFrame3 under
        /// WhiteFrame.
        /// </summary>
        const int StarCount = 3;
        private readonly IStateMachineDb StateMachineDb;
        private readonly IStateMachineStpSmLoc StateMachineStpSmLoc;
        private readonly IButtonGui NextLevelButton;
        private readonly IButtonGui OkButton;
        private readonly IGameObjectGui TabWinActive;
        private readonly ITextGui Caption;
        private readonly IGameObjectGui LevelContainer;
        private readonly IGameObjectGui MosaicFrame;
        private readonly IGameObjectGui WhiteFrame;
        private readonly ITextGui MosaicName;
        private readonly ITextGui TimeText;
        private readonly ITextGui ErrorText;
        private readonly WinLevelGui CurrentWinLevelGui;
        private readonly BigStarGui[] BigStarGui;
        private readonly LevelNumber LevelNumber;
        /// <summary>
        /// One marker per index of SetInfoHelper.SublevelSet, bound to children named "Level_"
        /// followed by the sublevel's string form.
        /// </summary>
        private readonly Array1<SublevelSet, WinLevelGui> WinLevelGui;
        /// <summary>
        /// Set in the constructor when progress does not report the current sublevel as Completed;
        /// then that marker's alpha follows LevelAnimator on every OnUpdate.
        /// </summary>
        private readonly bool NeedShowChestGlow;

        /// <summary>
        /// Panel visibility, moving toward its target at the speed set in the constructor; its
        /// float value is used as the alpha for both the panel and the mosaic frame.
        /// </summary>
        readonly MoveableBool VisibleValue = new MoveableBool(false);
        /// <summary>
        /// Earned star count from Show; decides how far the star chain runs.
        /// </summary>
        int Star;

        /// <summary>
        /// Delay before the first big star; each star and the marker fade take 1.
        /// </summary>
        readonly SimpleAnimator IntroAnimator = new SimpleAnimator(1.5f);
        readonly SimpleAnimator Star1Animator = new SimpleAnimator(1);
        readonly SimpleAnimator Star2Animator = new SimpleAnimator(1);
        readonly SimpleAnimator Star3Animator = new SimpleAnimator(1);
        readonly SimpleAnimator LevelAnimator = new SimpleAnimator(1);

        public WinResultPanelGui(LevelNumber levelNumber, IStateMachineDb stateMachineDb, IStateMachineGf stateMachineGf, IStateMachinePm stateMachinePm, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachineRnd stateMachineRnd, GameObject gameObject, GameObject mosaicFrameGameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            StateMachineDb = stateMachineDb;
            StateMachineStpSmLoc = stateMachineStpSmLoc;
            LevelNumber = levelNumber;
            TabWinActive = stateMachineGf.CreateGameObjectGui(Base.GetChild("TabWinActive"));
            Caption = stateMachineGf.CreateTextGui(TabWinActive.GetChild("Caption"));
            WhiteFrame = stateMachineGf.CreateGameObjectGui(Base.GetChild("WhiteFrame"));
            NextLevelButton = stateMachineGf.CreateButtonGui(WhiteFrame.GetChild("NextLevelButton"));
            OkButton = stateMachineGf.CreateButtonGui(WhiteFrame.GetChild("OkButton"));
            TimeText = stateMachineGf.CreateTextGui(WhiteFrame.GetChild("TimeText"));
            ErrorText = stateMachineGf.CreateTextGui(WhiteFrame.GetChild("ErrorText"));
            MosaicName = stateMachineGf.CreateTextGui(WhiteFrame.GetChild("MosaicName"));
            LevelContainer = stateMachineGf.CreateGameObjectGui(Base.GetChild("LevelContainer"));
            MosaicFrame = stateMachineGf.CreateGameObjectGui(mosaicFrameGameObject);

            BigStarGui = new BigStarGui[StarCount];
            foreach (int i in Helper.Traverse(StarCount))
            {
                BigStarGui[i] = new BigStarGui(
                        stateMachineGf,
                        WhiteFrame.GetChild("BigStarFrame" + (1 + i)));
            }

            WinLevelGui = new Array1<SublevelSet, WinLevelGui>(SetInfoHelper.SublevelSet);

            foreach (Index1<SublevelSet> sublevel in WinLevelGui.TraverseIndex())
            {
                LevelNumber uLevelNumber = new LevelNumber(
                    levelNumber.Episode,
                    sublevel);
                // True only when progress reports this sublevel as Completed.
                bool sublevelActive = stateMachinePm.GetSublevelStateTypeLogic(uLevelNumber) == SublevelStateType.Completed;
                // Each marker starts with the stored gem count for its sublevel; Show later
                // overwrites the current one with the new count.
                int sublevelStar = stateMachinePm.GetSublevelGem(uLevelNumber);
                
                {
                    WinLevelGui[sublevel] = new WinLevelGui(
                        sublevelStar,
                        stateMachineGf,
                        stateMachineRnd,
                        LevelContainer.GetChild("Level_" + sublevel));
                    // Only the sublevel just played can request the fade-in.
                    if (sublevel == levelNumber.Sublevel && !sublevelActive)
                    {
                        NeedShowChestGlow = true;
                    }
                }
            }

            // Must come after the loop has filled WinLevelGui.
            CurrentWinLevelGui = WinLevelGui[levelNumber.Sublevel];

            VisibleValue.SetSpeed(1);
            // Starts hidden; OnUpdate turns it on once VisibleValue is non-zero.
            Base.SetActive(false);

            var setEpisodeMax = LevelNumber.Episode == SetInfoHelper.EpisodeSet.MaxIndex;
            var setSublevelMax = LevelNumber.Sublevel == SetInfoHelper.SublevelSet.MaxIndex;
            // Both indices must be at their maximum, so the last sublevel of an earlier episode
            // still shows the button.
            bool lastLevel = setEpisodeMax && setSublevelMax;
            NextLevelButton.SetActive(!lastLevel);
        }

        /// <summary>
        /// The constructor does not call this and Show sets only time and errors, so callers run it
        /// to fill the caption, mosaic name and button labels.
        /// </summary>
        public void RefreshLocalization()
        {
            Caption.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.WinResultCaption));
            MosaicName.SetText(StateMachineDb.GetMosaicName(LevelNumber));
            OkButton.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.Ok));
            NextLevelButton.SetTextFitWidth(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.WinResultNextLevel), 50);
        }

        /// <summary>
        /// Finds the panel and the mosaic frame by name in the scene; it takes stateMachinePm
        /// before stateMachineGf but passes them in the constructor's order.
        /// </summary>
        public static WinResultPanelGui Find(
            LevelNumber levelNumber,
            IStateMachineDb stateMachineDb,
            IStateMachinePm stateMachinePm,
            IStateMachineGf stateMachineGf,
            IStateMachineStpSmLoc stateMashineStpSmLoc,
            IStateMachineRnd stateMachineRnd)
        {
            GameObject gameObject = RenderHelper.Find("WinResultPanelGui");
            GameObject mosaicFrameGameObject = RenderHelper.Find("MosaicFrame");
            return new WinResultPanelGui(
                levelNumber,
                stateMachineDb,
                stateMachineGf,
                stateMachinePm,
                stateMashineStpSmLoc,
                stateMachineRnd,
                gameObject,
                mosaicFrameGameObject);
        }

        /// <summary>
        /// NextLevelButton triggers OnWinResultOkButtonClick and OkButton triggers
        /// OnWinResultMenuButtonClick, both with the ButtonSelect sound.
        /// </summary>
        public void SetListener(IListener listener)
        {
            NextLevelButton.SetClickAction(listener.OnWinResultOkButtonClick,
                SoundType.ButtonSelect);
            OkButton.SetClickAction(listener.OnWinResultMenuButtonClick,
                SoundType.ButtonSelect);
        }

        /// <summary>
        /// Animators advance first, so the Finished checks below see this frame's state.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            IntroAnimator.OnUpdate(elapse);
            Star1Animator.OnUpdate(elapse);
            Star2Animator.OnUpdate(elapse);
            Star3Animator.OnUpdate(elapse);
            LevelAnimator.OnUpdate(elapse);
            VisibleValue.OnUpdate(elapse);

            // Each Finished check starts the next stage, giving the chain intro, star 1, star 2,
            // star 3, with the marker fade started after whichever star comes last.
            if (IntroAnimator.Finished)
            {
                Star1Animator.Start();
                StateMachineStpSmLoc.PlaySound(SoundType.FfcTaskSuccess);
            }

            if (Star1Animator.Finished)
            {
                // Trace for Show(2): intro, star 1, star 2; when star 2 ends Star is below 3, so
                // the fade starts if needed and star 3 never begins.
                if (Star >= 2)
                {
                    Star2Animator.Start();
                    StateMachineStpSmLoc.PlaySound(SoundType.FfcTaskSuccess);
                }
                else if (NeedShowChestGlow)
                {
                    StartChestGlowAnimator();
                }
            }

            if (Star2Animator.Finished)
            {
                if (Star >= 3)
                {
                    Star3Animator.Start();
                    StateMachineStpSmLoc.PlaySound(SoundType.FfcTaskSuccess);
                }
                else if (NeedShowChestGlow)
                {
                    StartChestGlowAnimator();
                }
            }

            if (Star3Animator.Finished)
            {
                if (NeedShowChestGlow)
                {
                    StartChestGlowAnimator();
                }
            }

            // Without the flag the current marker's alpha is not touched here.
            if (NeedShowChestGlow)
            {
                CurrentWinLevelGui.SetAlpha(LevelAnimator.Progress);
            }

            BigStarGui[0].SetAlpha(Star1Animator.Progress);
            BigStarGui[1].SetAlpha(Star2Animator.Progress);
            BigStarGui[2].SetAlpha(Star3Animator.Progress);

            // Active whenever VisibleValue is non-zero, so the panel appears as soon as its fade
            // begins.
            Base.SetActive(VisibleValue.NoZero());
            Base.SetCanvasGroupAlpha(VisibleValue.ValueFloat);
            MosaicFrame.SetCanvasGroupAlpha(VisibleValue.ValueFloat);

            NextLevelButton.OnUpdate(elapse);
        }

        public void Show(int star, TimeSpan timeSpan, int errorCount)
        {
            TimeText.SetText(string.Format("{0} {1}", StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.WinResultTime), TimeToString(timeSpan)));
            ErrorText.SetText(string.Format("{0} {1}", StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.WinResultError), errorCount));
            VisibleValue.Set(true);
            // Set before IntroAnimator starts, so the chain in OnUpdate uses this count.
            Star = star;
            IntroAnimator.Start();
            // Replaces the stored gem count the marker got in the constructor.
            CurrentWinLevelGui.SetStar(star);
        }

        void StartChestGlowAnimator()
        {
            LevelAnimator.Start();
            StateMachineStpSmLoc.PlaySound(SoundType.BlackHoleExplode);
        }

        /// <summary>
        /// Under an hour: minutes, a colon, then Digit2 of the seconds. From one hour: hours, a
        /// dot, Digit2 minutes, a colon and Digit2 seconds; e.g. 75 min 5 s has Hours 1 and Minutes
        /// 15 and takes the first branch. TimeSpan.Hours is only the hours part, so whole days are
        /// not shown.
        /// </summary>
        static string TimeToString(TimeSpan timeSpan)
        {
            if (timeSpan.Hours > 0)
            {
                return string.Format("{0}.{1}:{2}", timeSpan.Hours, Helper.Digit2(timeSpan.Minutes), Helper.Digit2(timeSpan.Seconds));
            }

            return string.Format("{0}:{1}", timeSpan.Minutes, Helper.Digit2(timeSpan.Seconds));
        }
    }
}

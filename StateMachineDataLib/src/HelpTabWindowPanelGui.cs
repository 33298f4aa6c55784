/*
 * Builds and drives a two-tab help window: an Instruction tab that pages through localized help
 * pages, and a Difficulty tab where the player picks a gameplay mode. The constructor wraps named
 * child objects in GUI helpers and fills page texts; SetListener then binds every click. Page
 * navigation changes CurrentPageIndex and calls Refresh, which shows only that page and highlights
 * its dot. Difficulty clicks change a pending GameplayMode that RefreshCheckbox reflects in the
 * radio buttons. Only the two OK buttons hide the window and report to the listener. OnUpdate
 * forwards frame time to every child.
 */
using System;
using System.Collections.Generic;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using UnityEngine;
using UnityEngine.Events;
using UtilsLib;
using InterfacesLib;

namespace StateMachineDataLib
{
    /// <summary>
    /// A state request that carries the level number it was created with, fixed for the lifetime of
    /// the object.
    /// </summary>
    public class PuzzleStateRequest : StateRequest
    {
        public readonly LevelNumber LevelNumber;

        public PuzzleStateRequest(LevelNumber levelNumber)
        {
            LevelNumber = levelNumber;
        }
    }

    /// <summary>
    /// Each tab's widgets are looked up with GetChild under that tab, so child object names must
    /// match the strings used here.
    /// </summary>
    public class HelpTabWindowPanelGui : TabWindowPanelGui<HelpWindowTab>
    {
        /// <summary>
        /// Receives the two confirmation events; both are raised only after the window has hidden
        /// itself.
        /// </summary>
        public interface IListener
        {
            void OnHelpOkButtonClick();
            void OnDifficultyOkClick(GameplayMode gameplayMode);
        }

        private readonly IStateMachinePm StateMachinePm;
        private readonly ITooltipButtonGui LeftButton;
        private readonly ITooltipButtonGui RightButton;
        private readonly IGameObjectGui CaptionFrame;
        private readonly ITextGui Caption;
        private readonly IButtonGui InstructionOkButton;
        private readonly ITextGui DifficulyCaption;
        private readonly IRadioButtonGui EasyButton;
        private readonly IRadioButtonGui NormalButton;
        private readonly IRadioButtonGui ExpertButton;
        private readonly IRadioButtonGui ZenButton;
        private readonly ITextGui EasyDescription;
        private readonly ITextGui NormalDescription;
        private readonly ITextGui ExpertDescription;
        private readonly ITextGui ZenDescription;
        private readonly IButtonGui DifficultyOkButton;
        private readonly Array1<HelpPageSet, PageGui> PageGui;
        private readonly Array1<HelpPageSet, PageDotGui> PageDot;

        /// <summary>
        /// Assigned in SetListener, which is also where every click action is bound, so no handler
        /// that reads it can run before it is set.
        /// </summary>
        private IListener Listener;
        /// <summary>
        /// Starts at 1.0 to match the starting page index of 1. Refresh animates it toward the
        /// current page number.
        /// </summary>
        private readonly MoveableFloat CurrentPageFloat = new MoveableFloat(1.0f);
        private Index1<HelpPageSet> CurrentPageIndex = new Index1<HelpPageSet>(1);
        /// <summary>
        /// The pending difficulty choice, which is reloaded from StateMachinePm each time the
        /// window is shown. Radio clicks change only this field; the stored mode is not touched
        /// until OK is pressed.
        /// </summary>
        private GameplayMode GameplayMode ;

        public HelpTabWindowPanelGui(IStateMachinePm stateMachinePm, IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject) : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            StateMachinePm = stateMachinePm;

            // The arrow and OK buttons of the Instruction tab come from children of that tab.
            LeftButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpLeftArrow, GetChild(HelpWindowTab.Instruction, "LeftButton"));
            RightButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpRightArrow, GetChild(HelpWindowTab.Instruction, "RightButton"));
            InstructionOkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, GetChild(HelpWindowTab.Instruction, "InstructionOkButton"));

            // One dot and one page per index of HelpPageSet. The child name is built from a prefix
            // plus the index's string form.
            PageDot = new Array1<HelpPageSet, PageDotGui>(SetInfoHelper.HelpPageSet);
            foreach (var index in PageDot.TraverseIndex())
                PageDot[index] = new PageDotGui(stateMachineGf, GetChild(HelpWindowTab.Instruction, "PageDot_" + index));

            PageGui = new Array1<HelpPageSet, PageGui>(SetInfoHelper.HelpPageSet);
            foreach (var index in PageGui.TraverseIndex())
                PageGui[index] = new PageGui(stateMachineGf, stateMachineStpSmLoc, GetChild(HelpWindowTab.Instruction, "Page_" + index));

            // Pages 1 to 7 are filled below, each page with its own number of text panels, so
            // HelpPageSet must contain at least these seven indices.
            var page1 = PageGui[new Index1<HelpPageSet>(1)];
            page1.SetPanelText(1, LocalizedTextType.Instruction1Text1);
            page1.SetPanelText(2,  LocalizedTextType.Instruction1Text2);
            page1.SetPanelText(3, LocalizedTextType.Instruction1Text3);


            var page2 = PageGui[new Index1<HelpPageSet>(2)];
            page2.SetPanelText(1, LocalizedTextType.Instruction2Text1);
            page2.SetPanelText(2, LocalizedTextType.Instruction2Text2);
            page2.SetPanelText(3, LocalizedTextType.Instruction2Text3);
            page2.SetPanelText(4, LocalizedTextType.Instruction2Text4);


            var page3 = PageGui[new Index1<HelpPageSet>(3)];
            page3.SetPanelText(1, LocalizedTextType.Instruction3Text1);
            page3.SetPanelText(2, LocalizedTextType.Instruction3Text2);

            var page4 = PageGui[new Index1<HelpPageSet>(4)];
            page4.SetPanelText(1, LocalizedTextType.Instruction4Text1);
            page4.SetPanelText(2, LocalizedTextType.Instruction4Text2);

            page4.SetPanelText(3, LocalizedTextType.Instruction4Text3);

            page4.SetPanelText(4, LocalizedTextType.Instruction4Text4);

            var page5 = PageGui[new Index1<HelpPageSet>(5)];

            page5.SetPanelText(1, LocalizedTextType.Instruction5Text1);
            
            var page6 = PageGui[new Index1<HelpPageSet>(6)];
            page6.SetPanelText(1, LocalizedTextType.Instruction6Text1);
            page6.SetPanelText(2, LocalizedTextType.Instruction6Text2);
            page6.SetPanelText(3, LocalizedTextType.Instruction6Text3);
            page6.SetPanelText(4, LocalizedTextType.Instruction6Text4);

            var page7 = PageGui[new Index1<HelpPageSet>(7)];
            page7.SetPanelText(1, LocalizedTextType.Instruction7Text1);
            page7.SetPanelText(2, LocalizedTextType.Instruction7Text2);

            DifficulyCaption = stateMachineGf.CreateTextGui(GetChild(HelpWindowTab.Difficulty, "DifficulyCaption"));
            EasyButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyEasyButton, GetChild(HelpWindowTab.Difficulty, "EasyButton"));
            NormalButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyNormalButton, GetChild(HelpWindowTab.Difficulty, "NormalButton"));
            ExpertButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyExpertButton, GetChild(HelpWindowTab.Difficulty, "ExpertButton"));
            ZenButton = stateMachineGf.CreateRadioButtonGui(LocalizedTextType.DifficultyZenButton, GetChild(HelpWindowTab.Difficulty, "ZenButton"));
            EasyDescription = stateMachineGf.CreateTextGui(GetChild(HelpWindowTab.Difficulty, "EasyDescription"));
            NormalDescription = stateMachineGf.CreateTextGui(GetChild(HelpWindowTab.Difficulty, "NormalDescription"));
            ExpertDescription = stateMachineGf.CreateTextGui(GetChild(HelpWindowTab.Difficulty, "ExpertDescription"));
            ZenDescription = stateMachineGf.CreateTextGui(GetChild(HelpWindowTab.Difficulty, "ZenDescription"));
            DifficultyOkButton = stateMachineGf.CreateTooltipButtonGui(LocalizedTextType.Ok, GetChild(HelpWindowTab.Difficulty, "DifficultyOkButton"));

            // This sets up the first page and the radio-button state, with GameplayMode still at
            // its default value until Show or ShowSingle reloads it.
            Refresh();
            RefreshCheckbox();
        }

        /// <summary>
        /// Sets every localized string: tab captions, page panels, radio button labels and the
        /// difficulty caption and descriptions. The constructor never sets the caption and
        /// description texts, so this must run before they show any text.
        /// </summary>
        public void RefreshLocalization()
        {
            RefreshLocalizationTab();

            foreach (var variable in PageGui)
                variable.RefreshLocalization();

            DifficulyCaption.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DifficultyCaption));
            EasyButton.RefreshLocalization();
            NormalButton.RefreshLocalization();
            ExpertButton.RefreshLocalization();
            ZenButton.RefreshLocalization();
            EasyDescription.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DifficultyEasyDescription));
            NormalDescription.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DifficultyNormalDescription));
            ExpertDescription.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DifficultyExpertDescription));
            ZenDescription.SetText(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DifficultyZenDescription));
        }

        /// <summary>
        /// Binds all click actions. Every handler that reads Listener is registered here, so this
        /// must be called before the window takes input.
        /// </summary>
        public void SetListener(IListener listener)
        {
            Listener = listener;
            LeftButton.SetClickAction(OnLeftButtonClick, SoundType.Click);
            RightButton.SetClickAction(OnRightButtonClick, SoundType.Click);
            InstructionOkButton.SetClickAction(OnHelpOkButtonClick, SoundType.Click);
            foreach (var variable in PageDot.TraverseWithSetIndex())
            {
                // The dot's index is copied into a local first, so each dot's click closure holds
                // its own index.
                var index = variable.Index;
                variable.Object.SetClickAction(() => OnDotButtonClick(index), SoundType.Click);
            }
            EasyButton.SetClickAction(() => OnClick(GameplayMode.Easy), SoundType.Click);
            NormalButton.SetClickAction(() => OnClick(GameplayMode.Normal), SoundType.Click);
            ExpertButton.SetClickAction(() => OnClick(GameplayMode.Expert), SoundType.Click);
            ZenButton.SetClickAction(() => OnClick(GameplayMode.Zen), SoundType.Click);
            // The lambda reads the GameplayMode field at click time, so OK reports the latest
            // radio choice, not the value at binding time.
            DifficultyOkButton.SetClickAction(() => OnDifficultyOkClick(GameplayMode), SoundType.Click);
        }

        /// <summary>
        /// Hides the window before notifying, so the listener sees it already closed.
        /// </summary>
        private void OnDifficultyOkClick(GameplayMode gameplayMode)
        {
            Hide();
            Listener.OnDifficultyOkClick(gameplayMode);
        }

        private void OnHelpOkButtonClick()
        {
            Hide();
            Listener.OnHelpOkButtonClick();
        }

        /// <summary>
        /// The base update runs first, then every owned widget and the page float receive the same
        /// elapsed time.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            CurrentPageFloat.OnUpdate(elapse);
            LeftButton.OnUpdate(elapse);
            RightButton.OnUpdate(elapse);
            InstructionOkButton.OnUpdate(elapse);
            foreach (var variable in PageDot)
                variable.OnUpdate(elapse);
            foreach (var variable in PageGui)
                variable.OnUpdate(elapse);

            EasyButton.OnUpdate(elapse);
            NormalButton.OnUpdate(elapse);
            ExpertButton.OnUpdate(elapse);
            ZenButton.OnUpdate(elapse);
            DifficultyOkButton.OnUpdate(elapse);
        }

        /// <summary>
        /// Stops at the first page instead of wrapping. For example, on page 1 a left click does
        /// nothing, and on page 3 it moves to page 2.
        /// </summary>
        public void OnLeftButtonClick()
        {
            if (CurrentPageIndex > PageGui.SetInfo.MinIndex)
            {
                CurrentPageIndex = CurrentPageIndex.Plus(-1);
                Refresh();
            }
        }

        /// <summary>
        /// Stops at the last index of the set. A right click on page 3 moves to page 4, and on the
        /// last page it does nothing.
        /// </summary>
        public void OnRightButtonClick()
        {
            if (CurrentPageIndex < PageGui.SetInfo.MaxIndex)
            {
                CurrentPageIndex = CurrentPageIndex.Plus(1);
                Refresh();
            }
        }

        /// <summary>
        /// Jumps straight to the clicked dot's page, which can skip several pages at once.
        /// </summary>
        public void OnDotButtonClick(Index1<HelpPageSet> index)
        {
            CurrentPageIndex = index;
            Refresh();
        }

        /// <summary>
        /// Exactly one page is visible and one dot is current, both the ones matching
        /// CurrentPageIndex.
        /// </summary>
        public void Refresh()
        {
            foreach (var variable in PageGui.TraverseWithSetIndex())
            {
                variable.Object.SetVisible(variable.Index == CurrentPageIndex);
            }

            foreach (var variable in PageDot.TraverseWithSetIndex())
            {
                variable.Object.SetCurrent(variable.Index == CurrentPageIndex);
            }

            // Moves the float to the page number over a fixed time of 1.0 with Helper.Cos easing,
            // so a jump from page 1 to page 5 takes as long as a step of one page.
            CurrentPageFloat.MoveToWithConstTime(CurrentPageIndex.Value, 1.0f, Helper.Cos);
        }

        /// <summary>
        /// Lists the tabs the base class works with, Instruction first, then Difficulty.
        /// </summary>
        protected override IEnumerable<HelpWindowTab> TraverseTab()
        {
            yield return HelpWindowTab.Instruction;
            yield return HelpWindowTab.Difficulty;
        }

        /// <summary>
        /// Only the two known tabs have a name; any other value throws.
        /// </summary>
        protected override string TabToString(HelpWindowTab tab)
        {
            switch (tab)
            {
                case HelpWindowTab.Instruction:
                    return "Instruction";
                case HelpWindowTab.Difficulty:
                    return "Difficulty";
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Only records the choice and redraws the radio buttons; nothing is reported until
        /// DifficultyOkClick.
        /// </summary>
        private void OnClick(GameplayMode gameplayMode)
        {
            GameplayMode = gameplayMode;
            RefreshCheckbox();
        }

        /// <summary>
        /// Reloads the stored mode before the base call shows the window, so a choice left
        /// unconfirmed from an earlier opening is dropped.
        /// </summary>
        public override void ShowSingle(HelpWindowTab currentTab)
        {
            GameplayMode = StateMachinePm.GetGameplayMode();
            RefreshCheckbox();
            base.ShowSingle(currentTab);
        }

        /// <summary>
        /// Same reload as ShowSingle, for the base Show path.
        /// </summary>
        public override void Show(HelpWindowTab currentTab)
        {
            GameplayMode = StateMachinePm.GetGameplayMode();
            RefreshCheckbox();
            base.Show(currentTab);
        }

        /// <summary>
        /// OK can be pressed only once a mode other than Unsellected is chosen. The chosen button
        /// is marked selected and made unavailable and not clickable, while the other three stay
        /// clickable. For example, with Expert chosen, Expert is selected and disabled, Easy,
        /// Normal and Zen are enabled, and OK is enabled.
        /// </summary>
        private void RefreshCheckbox()
        {
            DifficultyOkButton.SetInteractable(GameplayMode != GameplayMode.Unsellected);
            
            EasyButton.SetAvailable(GameplayMode != GameplayMode.Easy);
            EasyButton.SetInteractable(GameplayMode != GameplayMode.Easy);
            EasyButton.SetSelected(GameplayMode == GameplayMode.Easy);

            NormalButton.SetAvailable(GameplayMode != GameplayMode.Normal);
            NormalButton.SetInteractable(GameplayMode != GameplayMode.Normal);
            NormalButton.SetSelected(GameplayMode == GameplayMode.Normal);

            ExpertButton.SetAvailable(GameplayMode != GameplayMode.Expert);
            ExpertButton.SetInteractable(GameplayMode != GameplayMode.Expert);
            ExpertButton.SetSelected(GameplayMode == GameplayMode.Expert);

            ZenButton.SetAvailable(GameplayMode != GameplayMode.Zen);
            ZenButton.SetInteractable(GameplayMode != GameplayMode.Zen);
            ZenButton.SetSelected(GameplayMode == GameplayMode.Zen);
        }


        /// <summary>
        /// Maps each tab to its localized caption key; any other value throws
        /// ImpossibleCaseException.
        /// </summary>
        protected override LocalizedTextType TabCaption(HelpWindowTab tab)
        {
            switch (tab)
            {
                case HelpWindowTab.Instruction:
                    return LocalizedTextType.SettingsInstruction;
                case HelpWindowTab.Difficulty:
                    return LocalizedTextType.SettingsDifficulty;
                default:
                    throw new ImpossibleCaseException();
            }
        }
    }
}

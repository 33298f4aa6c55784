/*
 * Drives GuiLib's button, checkbox, slider, tooltip, text, input field and panel wrappers, and the
 * AbstractStateMachine state cycle, through plain GameObjects. Clicks and pointer events are fired
 * directly, and time moves only through OnUpdate calls. In the GUI tests every wrapper reports to
 * one RecordingStateMachine per test instance, whose Calls list keeps sounds and pointer or
 * tooltip notices in a single ordered sequence. The state machine test instead logs state
 * callbacks into the machine's own data list and checks the phase after each step of a scene
 * switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AbstractStateMachineLib;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// GuiLib's wrappers over plain GameObjects that carry the components each wrapper needs,
    /// with a recording stand-in for the state machine's sound, tooltip and text services.
    /// </summary>
    public class GuiLibTests
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so Calls starts empty in each test.
        /// </summary>
        private readonly RecordingStateMachine StateMachine = new RecordingStateMachine();
        private readonly GuiFactory Factory;

        public GuiLibTests()
        {
            // Ends any player loop left by an earlier test before the assets path is set and the
            // scene opened. The factory is created last, so every wrapper it builds reports to
            // this test's recorder.
            PlayerLoop.End();
            PlayerLoop.AssetsPath = TestPaths.Assets;
            PlayerLoop.OpenScene("gui");
            Factory = new GuiFactory(StateMachine);
        }

        private static GameObject Make(string name, GameObject parent = null)
        {
            var gameObject = new GameObject(name);
            // Only a RectTransform is added; each test adds the components its wrapper looks for,
            // such as Button, Text or CanvasGroup.
            gameObject.AddComponent<RectTransform>();
            if (parent != null)
            {
                // worldPositionStays is false, so the child keeps its local layout under the
                // parent.
                gameObject.transform.SetParent(parent.transform, false);
            }
            return gameObject;
        }

        /// <summary>
        /// What the pointer would do: calls the EventTrigger entries of that type.
        /// </summary>
        private static void Fire(GameObject gameObject, EventTriggerType type)
        {
            // Make never adds an EventTrigger, so this relies on the wrapper having attached one
            // with its entries; every entry of the given type runs, in list order.
            foreach (EventTrigger.Entry entry in gameObject.GetComponent<EventTrigger>().triggers.Where(e => e.eventID == type))
            {
                entry.callback.Invoke(new BaseEventData());
            }
        }

        [Fact]
        public void RenderHelperFindsByPathAndNamesWhatIsMissing()
        {
            GameObject canvas = Make("Canvas");
            GameObject panel = Make("Panel", canvas);
            GameObject okButton = Make("OkButton", panel);

            // The full path from the root and a path that starts at the panel both resolve to the
            // same button.
            Assert.Same(okButton, RenderHelper.FindByPath("Canvas/Panel/OkButton"));
            Assert.Same(okButton, RenderHelper.FindByPath("Panel/OkButton"));
            Assert.Same(panel, canvas.GetChild("Panel"));
            // Only direct children are searched, so the grandchild button is not found and null
            // comes back.
            Assert.Null(canvas.GetChildNullable("OkButton"));
            Assert.Same(canvas, RenderHelper.GetRoot("Canvas"));

            // Each failed lookup names the missing segment and, past the first segment, the parent
            // it was searched under.
            Assert.Equal("Can not find GameObject 'CancelButton' into GameObject 'Panel'",
                Assert.Throws<Exception>(() => RenderHelper.FindByPath("Canvas/Panel/CancelButton")).Message);
            Assert.Equal("Can not find GameObject 'NoCanvas'",
                Assert.Throws<Exception>(() => RenderHelper.FindByPath("NoCanvas/Panel")).Message);
            Assert.Equal("Can not find GameObject 'Panel' into Root",
                Assert.Throws<Exception>(() => RenderHelper.GetRoot("Panel")).Message);
            Assert.Equal("There is no component 'Button' on gameObject 'Canvas'",
                Assert.Throws<Exception>(() => canvas.GetComponentRelyable<Button>()).Message);

            // Only the first segment is searched scene-wide, among active objects; children are found inactive too.
            panel.SetActive(false);
            Assert.Same(okButton, RenderHelper.FindByPath("Canvas/Panel/OkButton"));
            Assert.Throws<Exception>(() => RenderHelper.FindByPath("Panel/OkButton"));
        }

        [Fact]
        public void ButtonClickPlaysItsSoundAndRunsTheActionForItsAvailability()
        {
            GameObject play = Make("PlayButton");
            Button playButton = play.AddComponent<Button>();
            IButtonGui playGui = Factory.CreateButtonGui(play);
            var actions = new List<string>();
            playGui.SetClickAction(() => actions.Add("ok"), () => actions.Add("fail"), SoundType.Coin, SoundType.ButtonDisabled);

            // While available, the click runs the ok action with Coin; after SetAvailable(false)
            // the next click runs the fail action with ButtonDisabled.
            playButton.onClick.Invoke();
            playGui.SetAvailable(false);
            playButton.onClick.Invoke();

            // The one-action form ignores availability; a missing fail action and SoundType.Null leave only silence.
            GameObject menu = Make("MenuButton");
            Button menuButton = menu.AddComponent<Button>();
            IButtonGui menuGui = Factory.CreateButtonGui(menu);
            menuGui.SetAvailable(false);
            menuGui.SetClickAction(() => actions.Add("menu"), SoundType.Null);
            // This call does not replace the first one: the click below still runs the menu
            // action. This registration is unavailable, has no fail action and uses
            // SoundType.Null, so it adds nothing.
            menuGui.SetClickAction(() => actions.Add("never"), null, SoundType.Coin, SoundType.Null);
            menuButton.onClick.Invoke();

            Assert.Equal(new[] { "ok", "fail", "menu" }, actions);
            // Only the play button's two sounds appear, so SoundType.Null plays nothing.
            Assert.Equal(new object[] { SoundType.Coin, SoundType.ButtonDisabled }, StateMachine.Calls);
        }

        [Fact]
        public void CheckboxReportsEachNewValueAndFadesItsDot()
        {
            GameObject box = Make("FullscreenCheckbox");
            Button button = box.AddComponent<Button>();
            GameObject dotIcon = Make("DotIcon", Make("DotFrame", box));
            CanvasGroup dot = dotIcon.AddComponent<CanvasGroup>();
            Text label = Make("Text", box).AddComponent<Text>();

            // The label in the Text child is filled from the recorder's GetLocalizedText, which
            // gives the text asserted below.
            ICheckboxGui checkbox = Factory.CreateCheckboxGui(LocalizedTextType.SettingsMenuFullscreen, box);
            var values = new List<bool>();
            checkbox.SetListener(values.Add);
            // SetSelected does not call the listener, so the three reported values come only from
            // the clicks, each toggling from true: false, true, false.
            checkbox.SetSelected(true);
            button.onClick.Invoke();
            button.onClick.Invoke();
            // After the second click the box is selected again, and one second of update brings
            // the dot to full alpha.
            checkbox.OnUpdate(1);
            float selectedAlpha = dot.alpha;
            button.onClick.Invoke();
            checkbox.OnUpdate(1);
            float clearedAlpha = dot.alpha;
            // Hovering over the cleared box reports "over" to the recorder, and after a second the
            // dot is at half alpha.
            Fire(box, EventTriggerType.PointerEnter);
            checkbox.OnUpdate(1);

            Assert.Equal("text SettingsMenuFullscreen", label.text);
            Assert.Equal(new[] { false, true, false }, values);
            Assert.Equal(new object[] { SoundType.Pushed4, SoundType.Pushed4, SoundType.Pushed4, "over" }, StateMachine.Calls);
            Assert.Equal(1, selectedAlpha);
            Assert.Equal(0, clearedAlpha);
            Assert.Equal(0.5f, dot.alpha);
        }

        [Fact]
        public void SliderClampsItsPositionAndReportsItThroughADrag()
        {
            GameObject slider = Make("SoundSlider");
            GameObject handle = Make("Button", slider);
            handle.AddComponent<Button>();
            GameObject fill = Make("SliderFill", slider);
            fill.AddComponent<Image>();
            RectTransform handleRect = handle.GetComponent<RectTransform>();
            RectTransform fillRect = fill.GetComponent<RectTransform>();
            fillRect.sizeDelta = new Vector2(200, 30);

            ISliderGui sliderGui = Factory.CreateSliderGui(0, 200, SliderControllerType.Horisontal, slider);
            // Positions above 1 are clamped. The handle x is the position times the 200 range, so
            // 1 puts it at 200 and 0.25 at 50.
            sliderGui.SlidePosition = 1.5f;
            Assert.Equal(1, sliderGui.SlidePosition);
            Assert.Equal((200f, 0f), (handleRect.anchoredPosition.x, handleRect.anchoredPosition.y));
            sliderGui.SlidePosition = 0.25f;
            Assert.Equal((50f, 0f), (handleRect.anchoredPosition.x, handleRect.anchoredPosition.y));
            // The fill width follows the handle, while its height of 30 is kept.
            Assert.Equal((50f, 30f), (fillRect.sizeDelta.x, fillRect.sizeDelta.y));

            var reports = new List<(string, float)>();
            sliderGui.SetDragAction(p => reports.Add(("start", p)), p => reports.Add(("drag", p)), p => reports.Add(("end", p)));
            sliderGui.OnUpdate(0.1f);
            // The drag events are fired with no pointer movement, so start, drag and end all
            // report the unchanged 0.25 and the handle stays at 50.
            Fire(handle, EventTriggerType.BeginDrag);
            sliderGui.OnUpdate(0.1f);
            Fire(handle, EventTriggerType.EndDrag);
            sliderGui.OnUpdate(0.1f);

            Assert.Equal(new[] { ("start", 0.25f), ("drag", 0.25f), ("end", 0.25f) }, reports);
            Assert.Equal((50f, 0f), (handleRect.anchoredPosition.x, handleRect.anchoredPosition.y));
        }

        [Fact]
        public void TooltipShowsOnceAfterASecondOverAnInteractableButton()
        {
            GameObject help = Make("HelpButton");
            help.AddComponent<Button>();
            ITooltipButtonGui tooltipButton = Factory.CreateTooltipButtonGui(LocalizedTextType.TooltipHelpButton, help);

            // Three updates of 0.6 s make 1.8 s over the button, yet the tooltip is requested only
            // once.
            Fire(help, EventTriggerType.PointerEnter);
            tooltipButton.OnUpdate(0.6f);
            tooltipButton.OnUpdate(0.6f);
            tooltipButton.OnUpdate(0.6f);
            // Leaving, followed by an update, gives the out call and then hide.
            Fire(help, EventTriggerType.PointerExit);
            tooltipButton.OnUpdate(0.1f);

            // Over a button that is not interactable there is no tooltip; a plain text replaces the localized one.
            tooltipButton.SetTooltipText("Plain");
            tooltipButton.SetInteractable(false);
            Fire(help, EventTriggerType.PointerEnter);
            // Two seconds over the disabled button bring no tooltip. It only comes after the
            // button is interactable again, and it uses the plain text set above.
            tooltipButton.OnUpdate(2);
            tooltipButton.SetInteractable(true);
            tooltipButton.OnUpdate(0.1f);
            tooltipButton.OnUpdate(1);

            Assert.Equal(new object[] { "over", "tooltip TooltipHelpButton", "out", "hide", "over", "tooltip Plain" }, StateMachine.Calls);
        }

        [Fact]
        public void TextStepsItsFontDownUntilItFitsAndKeepsItsBox()
        {
            GameObject caption = Make("Caption");
            Text text = caption.AddComponent<Text>();
            caption.AddComponent<FontControllerMono>();
            RectTransform rect = caption.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(100, 40);
            ITextGui textGui = Factory.CreateTextGui(caption);

            // The font is reduced from the given start size until the text fits the 100 by 40 box:
            // 20 falls to 14 for this width, and for two lines, 30 falls to 18.
            textGui.SetTextFitWidth("fourteen chars", 20);
            Assert.Equal(14, text.fontSize);
            textGui.SetTextFitHeight("two\nlines", 30);
            Assert.Equal(18, text.fontSize);
            Assert.Equal("two\nlines", text.text);
            // Fitting changes only the font size; the RectTransform keeps its 100 by 40.
            Assert.Equal((100f, 40f), (rect.sizeDelta.x, rect.sizeDelta.y));
            // When no size at or above 10 fits, the search throws instead of shrinking further.
            Assert.Equal("TraversePosibleFontSize: startSize < 10",
                Assert.Throws<Exception>(() => textGui.SetTextFitWidth("far too long for this box", 20)).Message);
        }

        [Fact]
        public void InputFieldDropsTrailingSpacesAndSetsFocusTextThreeUpdatesLater()
        {
            GameObject nameField = Make("NameInputField");
            InputField field = nameField.AddComponent<InputField>();
            IInputFieldGui input = Factory.CreateInputeField(nameField);

            // Trailing spaces and tabs are cut from Text, but the inner space stays.
            field.text = "Anna B \t ";
            Assert.Equal("Anna B", input.Text);
            input.ResetChanged();
            Assert.False(input.Changed);
            // After ResetChanged, any later edit of the field sets Changed again.
            field.text = "Anna";
            Assert.True(input.Changed);

            input.SetFocus("Bob");
            // The focus text is written on the third update after SetFocus; after two updates the
            // field is still empty.
            input.OnUpdate();
            input.OnUpdate();
            Assert.Equal("", field.text);
            input.OnUpdate();
            Assert.Equal("Bob", field.text);
        }

        [Fact]
        public void TooltipPanelIsCentredAboveOrBelowThePointerAndReachesIt()
        {
            GameObject panel = Make("TooltipPanelGui");
            CanvasGroup canvasGroup = panel.AddComponent<CanvasGroup>();
            Make("Text", panel).AddComponent<Text>();
            RectTransform rect = panel.GetComponent<RectTransform>();
            // Init sets the real-to-virtual factor 2560/1920 = 4/3, which maps the real pointer
            // positions below.
            LinearSpaceHelper.Init(1920, 1080);
            var tooltip = new TooltipPanelGui(Factory, panel);

            // Virtual space 2560x1440: the pointer at virtual (40, 1200) is in the upper half.
            tooltip.Show("abcd", new XVector2<RealScreenSpace>(30, 900));
            tooltip.OnUpdate(0.1f);
            // In the upper half the panel is placed below the pointer: its real y of 806.25 is
            // under the pointer's 900. After 0.1 s the fade has reached alpha 0.5.
            Assert.Equal(228, rect.sizeDelta.x, 3);
            Assert.Equal(115.5f, rect.position.x, 2);
            Assert.Equal(806.25f, rect.position.y, 2);
            Assert.Equal(0.5f, canvasGroup.alpha, 3);

            // The pointer (1800, 100) maps to a virtual y of about 133, in the lower half, so the
            // panel goes above it, at y 193.75.
            tooltip.Show("abcd", new XVector2<RealScreenSpace>(1800, 100));
            tooltip.OnUpdate(0.1f);
            Assert.Equal(1714.5f, rect.position.x, 2);
            Assert.Equal(193.75f, rect.position.y, 2);
            tooltip.Hide();
            // After Hide, one second of update is enough for Hidden to report true.
            tooltip.OnUpdate(1);
            Assert.True(tooltip.Hidden());
        }

        [Fact]
        public void WindowPanelFadesInAndOutWithOneSoundEachWay()
        {
            GameObject panel = Make("SettingsPanel");
            CanvasGroup canvasGroup = panel.AddComponent<CanvasGroup>();
            RectTransform rect = panel.GetComponent<RectTransform>();
            rect.anchoredPosition = new Vector2(10, 20);
            var window = new WindowPanelGui(Factory, StateMachine, panel);

            window.SetVisible(true);
            // A second SetVisible(true) while already showing adds no second open sound.
            window.SetVisible(true);
            window.OnUpdate(1);
            Assert.Equal(1, canvasGroup.alpha);
            Assert.Equal((10f, 20f), (rect.anchoredPosition.x, rect.anchoredPosition.y));

            window.SetVisible(false);
            // 0.2 s into the fade-out the panel is still active and not yet hidden; the further
            // second completes the fade.
            window.OnUpdate(0.2f);
            Assert.True(panel.activeSelf);
            Assert.False(window.Hided());
            window.OnUpdate(1);

            Assert.False(panel.activeSelf);
            Assert.True(window.Hided());
            Assert.Equal(0, canvasGroup.alpha);
            // Once hidden, the panel is deactivated at alpha 0 and its anchor is shifted by 100,
            // from y 20 to 120.
            Assert.Equal((10f, 120f), (rect.anchoredPosition.x, rect.anchoredPosition.y));
            Assert.Equal(new object[] { SoundType.WindowOpenTransition, SoundType.WindowCloseTransition }, StateMachine.Calls);
        }

        [Fact]
        public void ScreenConversionsScaleTheDefaultLayoutToCoverTheScreen()
        {
            Assert.Equal(2560f / 1920, GuiHelper.GetRealToVirtualScaleFactor(1920, 1080));
            Assert.Equal(1706f / 1200, GuiHelper.GetRealToVirtualScaleFactor(1200, 1200));

            // Screen resolution is global, so the finally block restores 1920 by 1080 and
            // reinitializes the mapping for later tests.
            Screen.SetResolution(1280, 720, false);
            try
            {
                LinearSpaceHelper.Init(Screen.width, Screen.height);
                // At 1280 by 720 the virtual space is still 2560 by 1440, a factor of 2, so (100,
                // 50) maps to (200, 100) and back.
                Assert.Equal(2560, LinearSpaceHelper.VirtualScreenSpace.Width);
                Assert.Equal(1440, LinearSpaceHelper.VirtualScreenSpace.Height);
                XVector2<VirtualScreenSpace> mapped = LinearSpaceHelper.RealToVirtualMap.Map(new XVector2<RealScreenSpace>(100, 50));
                Assert.Equal((200f, 100f), (mapped.Vector2.x, mapped.Vector2.y));
                Assert.True(LinearSpaceHelper.RealToVirtualMap.BackMap(mapped).Vector2 is { x: 100, y: 50 });
                Assert.True(new Vector2(100, 50).VirtualPositionToRealPosition() is { x: 50, y: 25 });

                GameObject label = Make("Label");
                Text text = label.AddComponent<Text>();
                GuiScaler scaler = label.AddComponent<GuiScaler>();
                scaler.FontSize = 30;
                // GuiScaler scales against a virtual width of 1920, not 2560. At 1280 wide the
                // factor is 2/3, so size 300 by 90 becomes 200 by 60, y -300 becomes -200 and font
                // 30 becomes 20.
                scaler.SetPosition(150, -300);
                scaler.SetSize(300, 90);
                RectTransform rect = label.GetComponent<RectTransform>();
                Assert.Equal(200, rect.sizeDelta.x, 3);
                Assert.Equal(60, rect.sizeDelta.y, 3);
                Assert.Equal(-200, rect.anchoredPosition.y, 3);
                Assert.Equal(20, text.fontSize);
                Assert.Equal(1920, GuiScaler.GetVirtualWidth(), 3);
            }
            finally
            {
                Screen.SetResolution(1920, 1080, true);
                LinearSpaceHelper.Init(Screen.width, Screen.height);
            }
        }

        private sealed class RecordingStateMachine : IStateMachineStpSmLoc
        {
            /// <summary>
            /// Sounds are stored as SoundType values and the other notices as strings, in one list,
            /// so tests can check their order across both kinds.
            /// </summary>
            public readonly List<object> Calls = new List<object>();

            public void PlaySound(SoundType soundType) => Calls.Add(soundType);
            public void OnButtonStartOver(IButtonGui buttonGui) => Calls.Add("over");
            public void OnButtonEndOver(IButtonGui buttonGui) => Calls.Add("out");
            public void ShowTooltipPanel(LocalizedTextType text, XVector2<RealScreenSpace> position) => Calls.Add("tooltip " + text);
            public void ShowTooltipPanel(string text, XVector2<RealScreenSpace> position) => Calls.Add("tooltip " + text);
            public void HideTooltipPanel() => Calls.Add("hide");
            /// <summary>
            /// The text is built from the enum name, which is what labels and tooltips show in the
            /// assertions.
            /// </summary>
            public string GetLocalizedText(LocalizedTextType type) => "text " + type;

            /// <summary>
            /// Members the tests do not use throw, so any unexpected call fails the test.
            /// </summary>
            public string GetLocalizedNumber(int number) => throw new NotImplementedException();
            public void SwitchLanguage(string languageId) => throw new NotImplementedException();
            public bool UseCustomCursor { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
            public void PlaySound(AudioClip audioClip, bool loop) => throw new NotImplementedException();
            public void StopSound(AudioClip audioClip) => throw new NotImplementedException();
            public void PlayMusic(MusicType musicType) => throw new NotImplementedException();
            public void PlayMusic(AudioClip audioClip) => throw new NotImplementedException();
            public void StopAndDespawn(SoundType type) => throw new NotImplementedException();
            public void SetSoundVolume(float volume, bool save) => throw new NotImplementedException();
            public void SetMusicVolume(float volume, bool save) => throw new NotImplementedException();
            public void SetMusicEnabled(bool enabled, bool save) => throw new NotImplementedException();
            public void StopMusic() => throw new NotImplementedException();
            public float GetSoundVolume() => throw new NotImplementedException();
            public float GetMusicVolume() => throw new NotImplementedException();
            public bool GetMusicEnabled() => throw new NotImplementedException();
        }
    }

    /// <summary>
    /// AbstractStateMachine's cycle between states, with recording states whose black panel is
    /// shown after two updates.
    /// </summary>
    public class AbstractStateMachineTests
    {
        [Fact]
        public void RequestFadesLoadsTheScenesThenEntersTheNextState()
        {
            PlayerLoop.End();
            PlayerLoop.OpenScene("boot");
            var machine = new Machine();
            List<string> log = machine.StateMachineData;
            machine.Init();
            // A second Init throws, so the machine must be initialised exactly once.
            Assert.Throws<Exception>(() => machine.Init());
            machine.OnUpdate(0.1f);
            machine.OnGui();
            // The first update enters the initial request's state, refreshing its localization
            // before OnEnter, then updates it; OnGui reaches it after that.
            Assert.Equal(new[] { "menu localization", "menu enter", "menu update", "menu gui" }, log);

            log.Clear();
            machine.SetStateRequest("mosaic");
            // Once a request is pending, the current state gets no more gui or update calls: the
            // log below has no menu update and no menu gui.
            machine.OnGui();
            machine.OnUpdate(0.1f);
            // The first update after the request shows the old state's black panel, logged as menu
            // fade, and then waits for it.
            Assert.Equal(Machine.StateMachinePhase.WaitingForBlackFade, machine.Phase);
            machine.OnUpdate(0.1f);
            machine.OnUpdate(0.1f);
            // The recording panel reports shown after two of its own updates, so two machine
            // updates move on to loading while the scene is still boot.
            Assert.Equal(Machine.StateMachinePhase.WaitingForLoadScene, machine.Phase);
            Assert.Equal("boot", SceneManager.GetActiveScene().name);

            // Running one frame lets the scene load finish; the next update then exits menu and
            // enters mosaic in the mosaicState scene.
            PlayerLoop.RunFrames(1);
            machine.OnUpdate(0.1f);
            // The language switch goes to the machine's override and then refreshes the current
            // state's localization.
            machine.SwitchLanguage("de");

            Assert.Equal("mosaicState", SceneManager.GetActiveScene().name);
            Assert.Equal(Machine.StateMachinePhase.ProcessState, machine.Phase);
            Assert.Equal(new[] { "menu fade", "menu exit", "mosaic localization", "mosaic enter", "mosaic update",
                "language de", "mosaic localization" }, log);
        }

        private sealed class Machine : AbstractStateMachine<List<string>, RecordingState, string>
        {
            protected override string GetInitStateRequest() => "menu";
            protected override RecordingState CreateState(string request, List<string> log, ISetStateRequest<string> switcher) => new RecordingState(request, log);
            /// <summary>
            /// Scene names come from the request, so mosaic loads mosaicState, with
            /// mosaicBackground merged in for mosaic only.
            /// </summary>
            protected override string GetSceneToLoad(string request) => request + "State";
            protected override string GetSceneToMerge(string request) => request == "mosaic" ? "mosaicBackground" : null;
            protected override void SwitchLanguage(List<string> log, string languageId) => log.Add("language " + languageId);
            protected override void Log(LogMessageType logMessageType, string text) { }
            protected override void LogFrame(LogMessageType logMessageType, string text, string text2) { }
            protected override void OnGuiVirt() { }
            protected override void OnEnterVirt() { }
            protected override void UpdateVirt(float elapse) { }
            protected override void OnFrameStart(List<string> log) { }
            protected override void OnFrameEnd(List<string> log) { }
            protected override void OnUpdate(List<string> log, float elapse) { }
            protected override void OnApplicationQuit(List<string> log) { }
            protected override void WriteException(Exception e) { }
        }

        private sealed class RecordingState : IAbstractState, IBlackFadePanelGui
        {
            private readonly List<string> Log;
            /// <summary>
            /// -1 means Show has not been called, so fade updates are ignored until then.
            /// </summary>
            private int FadeUpdates = -1;

            public RecordingState(string name, List<string> log)
            {
                Name = name;
                Log = log;
            }

            public string Name { get; }
            public void OnUpdate(float elapse) => Log.Add(Name + " update");
            public void OnGui() => Log.Add(Name + " gui");
            public void OnEnter() => Log.Add(Name + " enter");
            public void OnExit() => Log.Add(Name + " exit");
            public void OnApplicationQuit() => Log.Add(Name + " quit");
            public void RefreshLocalization() => Log.Add(Name + " localization");
            /// <summary>
            /// Each state is its own black panel, so the fade is seen on the state being left.
            /// </summary>
            public IBlackFadePanelGui GetBlackFadePanelGui() => this;

            public void Show()
            {
                FadeUpdates = 0;
                Log.Add(Name + " fade");
            }

            public bool Showed() => FadeUpdates >= 2;

            /// <summary>
            /// Implemented explicitly so fade updates stay apart from IAbstractState.OnUpdate and
            /// never show up as update entries in the log.
            /// </summary>
            void IBlackFadePanelGui.OnUpdate(float elapse)
            {
                if (FadeUpdates >= 0)
                {
                    FadeUpdates++;
                }
            }
        }
    }
}

/*
 * Window panel with one tab for each value that TraverseTab yields. For each tab, the constructor
 * wraps the panel's children "TabFrame"+name and "Tab"+name, plus the frame's "Caption" child, and
 * wires a click on the frame to SetTab. SetTab shows only the chosen tab's content and gives its
 * frame the active sprite. The other frames get the inactive sprite, or are hidden entirely in
 * single mode. Show and ShowSingle set the mode before selecting a tab, and captions receive
 * localized text only when RefreshLocalizationTab is called.
 */
using System;
using System.Collections.Generic;
using InterfacesLib;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    public abstract class TabWindowPanelGui<TTab> : WindowPanelGui
    {
        /// <summary>
        /// Kept here because the base class stores this object only as a private IStateMachineSm,
        /// and RefreshLocalizationTab needs its localization lookup.
        /// </summary>
        protected readonly IStateMachineStpSmLoc StateMachineStpSmLoc;

        /// <summary>
        /// All three dictionaries get an entry for each tab that TraverseTab yields in the
        /// constructor; a tab yielded only later causes KeyNotFoundException in SetTab and the
        /// other lookups.
        /// </summary>
        private readonly Dictionary<TTab, IButtonGui> TabFrameDictionary = new Dictionary<TTab, IButtonGui>();
        private readonly Dictionary<TTab, ITextGui> TabCaptionDictionary = new Dictionary<TTab, ITextGui>();
        protected readonly Dictionary<TTab, IGameObjectGui> TabDictionary = new Dictionary<TTab, IGameObjectGui>();
        /// <summary>
        /// Read by SetTab; Show and ShowSingle set it before calling SetTab, and it is false until
        /// either one runs.
        /// </summary>
        private bool SingleMode;

        /// <summary>
        /// These abstract members run from the base constructor before any derived constructor
        /// body, so overrides must not depend on fields that a derived constructor sets.
        /// </summary>
        protected abstract IEnumerable<TTab> TraverseTab();
        protected abstract string TabToString(TTab tab);
        protected abstract DataBaseLib.LocalizedTextType TabCaption(TTab tab);

        private Sprite TabActive;
        private Sprite TabInactive;

        public TabWindowPanelGui(
            IStateMachineGf stateMachineGf,
            IStateMachineStpSmLoc stateMachineStpSmLoc,
            GameObject gameObject)
            : base(stateMachineGf, stateMachineStpSmLoc, gameObject)
        {
            StateMachineStpSmLoc = stateMachineStpSmLoc;
            foreach (TTab tab in TraverseTab())
            {
                // Local copy captured by the click lambda so that each frame selects its own tab.
                TTab tabLocal = tab;
                // For example, a tab whose TabToString is "Items" uses the children
                // "TabFrameItems" and "TabItems" of the panel.
                TabFrameDictionary[tab] = stateMachineGf.CreateButtonGui(Base.GetChild("TabFrame" + TabToString(tab)));
                TabCaptionDictionary[tab] = stateMachineGf.CreateTextGui(TabFrameDictionary[tab].GetChild("Caption"));
                TabDictionary[tab] = stateMachineGf.CreateGameObjectGui(Base.GetChild("Tab" + TabToString(tab)));
                TabFrameDictionary[tab]
                    .SetClickAction(() => { SetTab(tabLocal); }, SoundType.MenuTab1);
            }

            // The active sprite is reference index 0 and the inactive sprite is index 1 on the
            // panel object.
            TabActive = Base.GetSpriteReferenceSprite(0);
            TabInactive = Base.GetSpriteReferenceSprite(1);
        }

        /// <summary>
        /// Captions are not set by the constructor, so derived panels must call this to fill them
        /// and again whenever the language changes.
        /// </summary>
        protected void RefreshLocalizationTab()
        {
            foreach (TTab tab in TraverseTab())
            {
                TabCaptionDictionary[tab].SetText(StateMachineStpSmLoc.GetLocalizedText(TabCaption(tab)));
            }
        }

        public void SetTab(TTab currentTab)
        {
            foreach (TTab tab in TraverseTab())
            {
                // Matching uses Equals, so TTab's equality decides the selection. A currentTab
                // that TraverseTab does not yield hides every tab's content; in single mode it
                // also hides every frame.
                bool selected = tab.Equals(currentTab);
                TabDictionary[tab].SetActive(selected);

                if (selected)
                {
                    TabFrameDictionary[tab].SetSprite(TabActive);
                    TabFrameDictionary[tab].SetActive(true);
                }
                else if (SingleMode)
                {
                    TabFrameDictionary[tab].SetActive(false);
                }
                else
                {
                    TabFrameDictionary[tab].SetActive(true);
                    TabFrameDictionary[tab].SetSprite(TabInactive);
                }
            }
        }

        public GameObject GetChild(TTab tab, string name)
        {
            // Looks inside the tab's content object, not its frame; an unknown tab throws
            // KeyNotFoundException.
            return TabDictionary[tab].GetChild(name);
        }

        public virtual void ShowSingle(TTab currentTab)
        {
            SetVisible(true);
            // Must be set before SetTab, which reads it to decide whether unselected frames are
            // hidden.
            SingleMode = true;
            SetTab(currentTab);
        }

        public virtual void Show(TTab currentTab)
        {
            SetVisible(true);
            SingleMode = false;
            SetTab(currentTab);
        }

        public void Hide()
        {
            // Only starts the fade-out; the selected tab and SingleMode are kept until the next
            // Show.
            SetVisible(false);
        }
    }
}

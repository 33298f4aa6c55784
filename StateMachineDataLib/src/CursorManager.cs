/*
 * Replaces the system cursor with a canvas-drawn one when the UseCustomCursor setting is on. The
 * canvas survives scene loads; it holds two images, State1 for normal and State2 while a button is
 * hovered. Button hover callbacks set OverButtonGui, and OnUpdate turns that into a tracked flag,
 * refreshes the images when it changes and moves the cursor to the mouse position.
 */
using System;
using GuiLib;
using UnityEngine;
using UtilsLib;
using Object = UnityEngine.Object;

namespace StateMachineDataLib
{
    public class CursorManager
    {
        private readonly SettingsManager SettingsManager;

        /// <summary>
        /// Setting the property saves the value to the settings and immediately shows or hides the
        /// custom cursor.
        /// </summary>
        public bool UseCustomCursor
        {
            get { return SettingsManager.UseCustomCursor.Value; }
            set
            {
                SettingsManager.UseCustomCursor.Value = value;
                Refresh();
            }
        }

        private readonly GameObject CursorCanvas;

        private readonly IGameObjectGui CursorGui;

        private readonly IGameObjectGui State1;

        private readonly IGameObjectGui State2;

        private IButtonGui OverButtonGui;

        private VersionBool Over = new VersionBool();

        public CursorManager(IStateMachineGf stateMachineGf, SettingsManager settingsManager)
        {
            SettingsManager = settingsManager;

            CursorCanvas = RenderHelper.CreateGameObject("Gui/CursorCanvas");
            Object.DontDestroyOnLoad(CursorCanvas);

            CursorGui = stateMachineGf.CreateGameObjectGui(RenderHelper.GetChild(CursorCanvas, "Cursor"));
            State1 = stateMachineGf.CreateGameObjectGui(CursorGui.GetChild("State1"));
            State2 = stateMachineGf.CreateGameObjectGui(CursorGui.GetChild("State2"));

            Refresh();
        }

        public void OnEnter()
        {
        }

        public void OnUpdate(float elapse)
        {
            // The Refresh happens only on a reported change, so the images are not reset every
            // frame.
            Over.Set(OverButtonGui != null);
            if (UseCustomCursor && Over.Changed)
            {
                Refresh();
            }

            if (UseCustomCursor)
            {
                CursorGui.SetPosition(LinearSpaceHelper.GetMouseRealPosition());
            }
        }

        /// <summary>
        /// Shows exactly one of State1 or State2 and hides the system cursor, or hides the canvas
        /// and restores the system cursor.
        /// </summary>
        private void Refresh()
        {
            if (UseCustomCursor)
            {
                CursorCanvas.SetActive(true);
                State1.SetActive(Over.CurrnetValue == false);
                State2.SetActive(Over.CurrnetValue);
                Cursor.visible = false;
            }
            else
            {
                CursorCanvas.SetActive(false);
                Cursor.visible = true;
            }
        }

        public void OnButtonStartOver(IButtonGui buttonGui)
        {
            OverButtonGui = buttonGui;
        }

        /// <summary>
        /// Clears the hover regardless of which button ended.
        /// </summary>
        public void OnButtonEndOver(IButtonGui buttonGui)
        {
            OverButtonGui = null;
        }
    }
}

/*
 * Developer tools enabled only when developers.txt exists in the streaming assets folder.
 * OnUpdate, called each frame, counts frames for an FPS figure and reads hotkeys that toggle the
 * state menu and FPS label, save a screenshot, or switch on a super cheat flag. OnGui draws what
 * those toggles selected. WriteException records the first exception seen by this instance to a
 * file.
 */
using System;
using System.IO;
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
    public class CheatManager
    {
        private readonly bool CheatEnabled;

        private int Fps;

        private int FpsCurrent;

        public CheatManager()
        {
            FpsEnabled = false;

            SuperCheatEnabled = false;

            // Read once; adding or removing the file needs a restart to take effect.
            CheatEnabled = File.Exists(Application.streamingAssetsPath + "/developers.txt");

            Debug.Log("UNITY_STANDALONE");
            Debug.Log("UNITY_STANDALONE_WIN");

            Debug.Log("!!!");
        }

        public bool SuperCheatEnabled { get; private set; }

        private bool FpsEnabled;

        private DateTime LastSecond;

        private bool ShowStateMenu;

        /// <summary>
        /// FPS: frames are counted until more than one second has passed since LastSecond.
        /// LastSecond starts at DateTime.MinValue, so the first call already stores a count of 1.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            if (CheatEnabled)
            {
                FpsCurrent++;
                if ((DateTime.UtcNow - LastSecond) > TimeSpan.FromSeconds(1))
                {
                    LastSecond = DateTime.UtcNow;
                    Fps = FpsCurrent;
                    FpsCurrent = 0;
                }

                if (Input.GetKeyDown(KeyCode.F1))
                {
                    ShowStateMenu = !ShowStateMenu;
                }

                if (Input.GetKeyDown(KeyCode.F3))
                {
                    FpsEnabled = !FpsEnabled;
                }
                if (Input.GetKeyDown(KeyCode.F5))
                {
                    long timeKey = DateTime.Now.Ticks;
                    // Ticks in the name keep successive screenshots from overwriting each other.
                    SaveScreenshotToFile("screenshot_" + timeKey + ".png");
                    Debug.Log("Make screen shot");
                }

                // All five keys must be held at once; once set, SuperCheatEnabled stays true for
                // the life of the instance.
                if (Input.GetKey(KeyCode.C) &&
                    Input.GetKey(KeyCode.H) &&
                    Input.GetKey(KeyCode.E) &&
                    Input.GetKey(KeyCode.A) &&
                    Input.GetKey(KeyCode.T))
                {
                    SuperCheatEnabled = true;
                }
            }
        }

        public void HideCheatMenu()
        {
            ShowStateMenu = false;
        }

        /// <summary>
        /// The state's OnCheatGui returning true closes the menu.
        /// </summary>
        public void OnGui(State state)
        {
            if (ShowStateMenu && CheatEnabled)
            {
                bool result = state.OnCheatGui();
                if (result)
                {
                    ShowStateMenu = false;
                }
            }
            if (FpsEnabled)
            {
                GUILayout.Label("Fps: " + Fps);
            }
        }

        private static Texture2D SaveScreenshotToFile(string fileName)
        {
            Texture2D ss = Screenshot();
            byte[] buffer = ss.EncodeToPNG();
            File.WriteAllBytes(fileName, buffer);
            return ss;
        }

        /// <summary>
        /// Renders the main camera into a temporary render texture at screen size and copies it
        /// into a new texture; the camera target and active texture are then reset so normal
        /// rendering resumes.
        /// </summary>
        private static Texture2D Screenshot()
        {
            int width = Camera.main.pixelWidth;
            int height = Camera.main.pixelHeight;
            Camera camera = Camera.main;
            RenderTexture renderTexture = new RenderTexture(width, height, 32);
            camera.targetTexture = renderTexture;
            Texture2D screenshotTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            camera.Render();
            RenderTexture.active = renderTexture;
            screenshotTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            screenshotTexture.Apply();
            camera.targetTexture = null;
            RenderTexture.active = null; // added to avoid errors
            GameObject.Destroy(renderTexture);
            return screenshotTexture;
        }

        public bool GetCheatKeyDown(KeyCode keyCode)
        {
            return CheatEnabled && Input.GetKeyDown(keyCode);
        }

        public bool GetCheatKey(KeyCode keyCode)
        {
            return CheatEnabled && Input.GetKey(keyCode);
        }

        private bool ExistException;

        /// <summary>
        /// Only the first exception is written; later ones are ignored.
        /// </summary>
        public void WriteException(Exception e)
        {
            if (!ExistException && CheatEnabled)
            {
                File.WriteAllText("Exception.txt", e.ToString());
                ExistException = true;
            }
        }
    }
}

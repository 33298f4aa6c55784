/*
 * Holds platform flags and chooses a screen resolution. From the resolutions Unity reports, it
 * keeps those no larger than the main display with an aspect ratio between 4:3 and 16:9, then
 * takes the one with the largest area. That resolution is applied full screen, or scaled to 75%
 * for a window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiLib;
using UnityEngine;
using UtilsLib;
using Screen = UnityEngine.Screen;

namespace StateMachineDataLib {
    public static class PlatformHelper {
        public static bool FakeMobile = false;
        public static bool Ios = false;
        public static bool Android = false;
        public const bool EditorMode = false;

        private static readonly RationalNumber MinAspectRation = new RationalNumber(4, 3);
        private static readonly RationalNumber MaxAspectRation = new RationalNumber(16, 9);

        static PlatformHelper() {}

        public static string GetDeviceId() {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public static bool IsStandalone() {
            return true;
        }

        /// <summary>
        /// After setting the resolution it reinitialises LinearSpaceHelper with the same size. If
        /// no candidate passes the filters, it only writes a log line and leaves the resolution as
        /// it is.
        /// </summary>
        public static void RefreshResolution(bool fullScreen) {
            Maybe<Resolution> res = fullScreen ?GetFullScreenResolution() :  GetNotFullScreenResolution();
            if (res.IsJust) {
                Debug.Log(string.Format("SET RESOLUTION: resolution {0}x{1}  (fullscreen = {2})", res.Value.width, res.Value.height, fullScreen));
                Screen.SetResolution(res.Value.width, res.Value.height, fullScreen);
                LinearSpaceHelper.Init(res.Value.width, res.Value.height);
            } else {
                Debug.Log("SET RESOLUTION: Apropriate resolution not found");
            }
        }

        private static Maybe<Resolution> GetFullScreenResolution() {
            Resolution maxRes;
            maxRes = new Resolution();
            maxRes.width = Display.main.systemWidth;
            maxRes.height = Display.main.systemHeight;

            // For a 1920x1080 display, 2560x1440 fails the size filter and 1280x1024 (aspect 5:4,
            // below 4:3) fails the aspect filter, while 1920x1080 passes both.
            List<Resolution> candidateResolutions = Screen.resolutions
                .Where(LessOrEqual(maxRes))
                .Where(GoodResolution)
                .ToList();
            if (candidateResolutions.Any()) {
                return new Maybe<Resolution>(candidateResolutions.MaximizeCustom(r => r.width * r.height,
                    CompareHelper.CompareInt));
            }
            return Maybe<Resolution>.Nothing();
        }

        private static Maybe<Resolution> GetNotFullScreenResolution() {
            Maybe<Resolution> res = GetFullScreenResolution();
            if (res.IsNothing) {
                return res;
            }
            // Resolution is a struct, so the scaled copy has to be written back through res.Value.
            // The cast truncates: 0.75 x 1366 = 1024.5 becomes 1024.
            Resolution resVal = res.Value;
            resVal.width = (int) (0.75f*res.Value.width);
            resVal.height = (int) (0.75f*res.Value.height);
            res.Value = resVal;
            return res;
        }

        private static Func<Resolution, bool> LessOrEqual(Resolution resolution) {
            return res => res.width <= resolution.width && res.height <= resolution.height;
        }

        /// <summary>
        /// Both bounds are inclusive, so exactly 4:3 and exactly 16:9 are accepted.
        /// </summary>
        private static bool GoodResolution(Resolution resolution) {
            var asp = new RationalNumber(resolution.width, resolution.height);
            return CompareHelper.GreaterOrEqual(asp, MinAspectRation) && CompareHelper.LessOrEqual(asp, MaxAspectRation);
        }
    }
}

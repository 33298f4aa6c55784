/*
 * Asks Windows, through the user32 auto-rotation call, to keep the display in landscape. It does
 * this only when the reported operating system string contains "Windows 8".
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace StateMachineDataLib {
    public static class OrientationHelper {
        [DllImport("User32.dll")]
        public static extern bool SetDisplayAutoRotationPreferences(int value);

        /// <summary>
        /// The two flags are ORed, 1 | 4 = 5, which allows normal and flipped landscape and leaves
        /// out both portrait values.
        /// </summary>
        public static void SetScreenOrientationToLandscape() {
            if (IsWin8OrHigher()) {
                SetDisplayAutoRotationPreferences(
                    (int) (OrientationPreference.OrientationPreferenceLandscape |
                           OrientationPreference.OrientationPreferenceLandscapeFlipped));
            }
        }

        private static bool IsWin8OrHigher() {
            return SystemInfo.operatingSystem.ContainsSubstring("Windows 8");
        }

        /// <summary>
        /// Extension method using a culture-invariant search; it is true whenever IndexOf finds the
        /// substring at any position, including 0.
        /// </summary>
        public static bool ContainsSubstring(this string string1, string substring) {
            int index = string1.IndexOf(substring, System.StringComparison.InvariantCulture);
            return index >= 0;
        }

        private enum OrientationPreference {
            OrientationPreferenceNone = 0,
            OrientationPreferenceLandscape = 1,
            OrientationPreferencePortrait = 2,
            OrientationPreferenceLandscapeFlipped = 4,
            OrientationPreferencePortraitFlipped = 8
        }
    }
}

/*
 * Keeps a Color as four VersionFloat01 channel trackers, and rebuilds the Color from their current
 * values on every read.
 */
using UnityEngine;

namespace UtilsLib
{
    public struct VersionColor
    {
        VersionFloat01 RVersion;
        VersionFloat01 GVersion;
        VersionFloat01 BVersion;
        VersionFloat01 AVersion;

        public bool Changed
        {
            get; private set;
        }

        public Color CurrentValue
        {
            get
            {
                return new(RVersion.CurrnetValue, GVersion.CurrnetValue, BVersion.CurrnetValue, AVersion.CurrnetValue);
            }
        }
        /// <summary>
        /// The four trackers are replaced with fresh ones before the values are stored, so any
        /// earlier channel values are discarded. Changed then reflects only what those fresh
        /// trackers report.
        /// </summary>
        public void Set(Color value)
        {
            RVersion = new();
            GVersion = new();
            BVersion = new();
            AVersion = new();

            RVersion.Set(value.r);
            GVersion.Set(value.g);
            BVersion.Set(value.b);
            AVersion.Set(value.a);

            Changed = RVersion.Changed || GVersion.Changed || BVersion.Changed || AVersion.Changed;
        }
    }
}

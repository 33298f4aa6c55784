/*
 * Pairs an episode index and a sublevel index to identify a level. It reads and writes JSON under
 * the keys "episode" and "sublevel". Comparison is built from an episode comparison followed by a
 * sublevel comparison.
 */
using System;
using System.Collections.Generic;
using CategoryTheoryLib;
using UtilsLib;

namespace DataBaseLib
{
    public class LevelNumber : MiniJsonLib.IDeserializable, MiniJsonLib.ISerializable, ICompare<LevelNumber>
    {
        private const string EpisodeParam = "episode";
        private const string SublevelParam = "sublevel";

        public Index1<EpisodeSet> Episode;
        public Index1<SublevelSet> Sublevel;

        /// <summary>
        /// Leaves both indexes at their defaults, so Deserialize must fill them before use.
        /// </summary>
        public LevelNumber()
        {
        }

        public LevelNumber(Index1<EpisodeSet> level, Index1<SublevelSet> sublevel)
        {
            Episode = level;
            Sublevel = sublevel;
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            MiniJsonLib.MiniJsonHelper.Deserialize<Index1<EpisodeSet>>(dict, ref Episode, EpisodeParam, Index1<EpisodeSet>.Convert);
            MiniJsonLib.MiniJsonHelper.Deserialize<Index1<SublevelSet>>(dict, ref Sublevel, SublevelParam, Index1<SublevelSet>.Convert);
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            // Writes each index's Value as a plain number.
            dict.Add(EpisodeParam, Episode.Value);
            dict.Add(SublevelParam, Sublevel.Value);
        }

        public CompareResult Compare(LevelNumber other)
        {
            // Passes the episode comparer before the sublevel comparer, and CompareList receives
            // them in that order.
            return UtilsLib.CompareHelper.CompareList(this, other, CompareLevel, CompareSublevel);
        }

        private static CompareResult CompareLevel(LevelNumber ln1, LevelNumber ln2)
        {
            return ln1.Episode.Compare(ln2.Episode);
        }

        private static CompareResult CompareSublevel(LevelNumber ln1, LevelNumber ln2)
        {
            return ln1.Sublevel.Compare(ln2.Sublevel);
        }

        public override string ToString()
        {
            return $"level {Episode}.{Sublevel}";
        }
    }
}

/*
 * Checks the data layer against the shipped tables and a few small helpers: table counts,
 * localized text and number lookup, JSON and config parsing, and the bounds rules of one- and
 * two-dimensional index sets. Each test builds its own objects, so nothing carries over from one
 * test to another.
 */
using System;
using System.Collections.Generic;
using CategoryTheoryLib;
using DataBaseLib;
using MiniJsonLib;
using UtilsLib;
using Xunit;

namespace Program.Tests
{
    public class DataBaseTests
    {
        private static DataBase LoadShipped()
        {
            // Loads from the shipped data folder; each test calls this to get a fresh instance, so
            // a splitter change in one test does not reach another.
            return new DataBase("", new SystemResourceLoader(TestPaths.DataBase), true);
        }

        [Fact]
        public void ShippedTablesLoadAndResolveTexts()
        {
            DataBase dataBase = LoadShipped();
            Assert.Equal(14, dataBase.EpisodeTable.Count);
            Assert.Equal(11, dataBase.PuzzleTable.Count);
            Assert.Equal(140, dataBase.MosaicTable.Count);

            EpisodeTable episode = dataBase.GetEpisode(new Index1<EpisodeSet>(3));
            Assert.Equal(3, episode.Index);
            Assert.Equal(dataBase.GetLocalizedText(episode.CaptionLocalized), episode.GetCaption());
            Assert.False(string.IsNullOrEmpty(dataBase.GetLocalizedText(LocalizedTextType.GameCaption)));
            Assert.Equal("(Text 13)", dataBase.GetLocalizedText((LocalizedTextType)13));
            Assert.Throws<Exception>(() => dataBase.GetLocalizedText(99999));
            // Episode 3 resolves, but 15 throws because it is one past the 14 episodes counted
            // above.
            Assert.Throws<Exception>(() => dataBase.GetEpisode(new Index1<EpisodeSet>(15)));
        }

        [Fact]
        public void LocalizedNumbersUseTheSplitter()
        {
            DataBase dataBase = LoadShipped();
            // With the default splitter the digits are not grouped. After Dot, 1000007 is grouped
            // in threes from the right, and a three-digit number gets no splitter.
            Assert.Equal("1234567", dataBase.GetLocalizedNumber(1234567));
            dataBase.SetNumberSplitterType(NumberSplitterType.Dot);
            Assert.Equal("1.000.007", dataBase.GetLocalizedNumber(1000007));
            dataBase.SetNumberSplitterType(NumberSplitterType.Space);
            Assert.Equal("12 345", dataBase.GetLocalizedNumber(12345));
            Assert.Equal("999", dataBase.GetLocalizedNumber(999));
            // Setting an unknown splitter value is accepted; the cast failure only shows when a
            // number is formatted.
            dataBase.SetNumberSplitterType((NumberSplitterType)77);
            Assert.Throws<InvalidCastException>(() => dataBase.GetLocalizedNumber(1));
        }

        [Fact]
        public void MissingTableFileNamesThePath()
        {
            Exception error = Assert.Throws<Exception>(() => new DataBase("", new SystemResourceLoader(TestPaths.Root + "/nowhere/"), false));
            // The message carries the loader folder joined with the table file name, so the
            // missing file can be found from the error alone.
            Assert.Contains("nowhere/LocalizedTextTable.txt", error.Message);
        }
    }

    public class SerializationTests
    {
        [Fact]
        public void JsonKeepsTypesAndMissingKeysKeepDefaults()
        {
            var dict = (Dictionary<string, object>)Json.Deserialize("{\"a\":[1,2.5,\"x\",true,null],\"b\":{}}");
            var list = (List<object>)dict["a"];
            // Integers come back as long and fractions as double, so callers must convert them
            // before using them as int.
            Assert.Equal(new object[] { 1L, 2.5, "x", true, null }, list.ToArray());
            int value = 5;
            // With the key absent the converter is not applied, and the ref value keeps its 5.
            MiniJsonHelper.Deserialize(dict, ref value, "missing", MiniJsonHelper.ConvertInt);
            Assert.Equal(5, value);
        }
    }

    public class ConfigTests
    {
        [Fact]
        public void RepeatedKeysAccumulateAndOtherLinesAreSkipped()
        {
            // Both CRLF and LF end a line. A repeated key collects its values in order, while the
            // comment line and the line with a second '=' are dropped.
            Config config = new Config("used_language=en\r\nused_language=de\n# comment\nurl=a=b\nplatform=Windows\r\n");
            Assert.Equal(new[] { "en", "de" }, config.Dictionary["used_language"]);
            Assert.Equal(new[] { "Windows" }, config.Dictionary["platform"]);
            Assert.False(config.Dictionary.ContainsKey("url"));
            Assert.Equal(2, config.Dictionary.Count);
        }
    }

    public class IndexRuleTests
    {
        private class Grid : SetInfo2<Grid>
        {
            public Grid() : base(2, 3, 0, 1) { }
        }

        [Fact]
        public void ArraysRefuseIndexesOutOfTheirSetAndSetsWrapAndCompare()
        {
            var episodes = new Array1<EpisodeSet, string>(new EpisodeSet());
            Assert.Throws<Exception>(() => episodes.Get(new Index1<EpisodeSet>(0)));
            Assert.Throws<Exception>(() => episodes.Get(new Index1<EpisodeSet>(15)));
            // Only 1 to 14 are accepted, so Mod wraps over 14 members: 16 minus 14 gives 2.
            Assert.Equal(new Index1<EpisodeSet>(2), new EpisodeSet().Mod(new Index1<EpisodeSet>(16)));

            var grid = new Array2<Grid, int>(new Grid());
            Assert.False(new Grid().InRange(new Index2<Grid>(1, 0)));
            Assert.Throws<Exception>(() => grid.Get(new Index2<Grid>(2, 1)));
            // One coordinate is smaller and the other larger, so neither index comes first and the
            // result is Undef.
            Assert.Equal(CompareResult.Undef, new Index2<Grid>(0, 1).Compare(new Index2<Grid>(1, 0)));
        }
    }
}

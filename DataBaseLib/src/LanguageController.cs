/*
 * Fixed table mapping each language to its database id, XML tag, config tag and platform, with
 * lookups between them. The constructor fills the list once with 18 records, one per platform for
 * each of nine languages. Each lookup scans the list, returns the first match and throws
 * InvalidOperationException when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataBaseLib
{
    public class LanguageRecord
    {
        public readonly Language Language;
        /// <summary>
        /// Every DataBaseId in the table is distinct, so an id maps to at most one language.
        /// </summary>
        public readonly int DataBaseId;
        /// <summary>
        /// XmlTag joins the config tag and a platform suffix, for example "ru_ios". Each tag in the
        /// table is distinct.
        /// </summary>
        public readonly string XmlTag;
        /// <summary>
        /// ConfigTag is shared by both platform variants of a language, so it cannot pick out a
        /// single record.
        /// </summary>
        public readonly string ConfigTag;
        public readonly PlatformType PlatformType;

        public LanguageRecord(Language language, int dataBaseId, string xmlTag, string configTag, PlatformType platformType)
        {
            Language = language;
            DataBaseId = dataBaseId;
            XmlTag = xmlTag;
            ConfigTag = configTag;
            PlatformType = platformType;
        }
    }

    public class LanguageController
    {
        private List<LanguageRecord> LanguageRecordList;

        public LanguageController()
        {
            LanguageController self = this;
            var tmp = new List<LanguageRecord>();
            tmp.Add(new LanguageRecord(Language.RuBigfish, 288, "ru_bigfish", "ru", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.RuIos, 2338, "ru_ios", "ru", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.EnBigfish, 289, "en_bigfish", "en", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.EnIos, 2339, "en_ios", "en", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.JpBigfish, 2348, "jp_bigfish", "jp", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.JpIos, 2349, "jp_ios", "jp", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.DeBigfish, 2360, "de_bigfish", "de", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.DeIos, 2361, "de_ios", "de", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.EsBigfish, 2362, "es_bigfish", "es", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.EsIos, 2363, "es_ios", "es", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.FrBigfish, 2364, "fr_bigfish", "fr", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.FrIos, 2365, "fr_ios", "fr", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.ItBigfish, 2366, "it_bigfish", "it", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.ItIos, 2367, "it_ios", "it", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.NlBigfish, 2368, "nl_bigfish", "nl", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.NlIos, 2369, "nl_ios", "nl", PlatformType.Ios));
            tmp.Add(new LanguageRecord(Language.PtBrBigfish, 2370, "ptBr_bigfish", "ptBr", PlatformType.Bigfish));
            tmp.Add(new LanguageRecord(Language.PtBrIos, 2371, "ptBr_ios", "ptBr", PlatformType.Ios));
            self.LanguageRecordList = tmp;
        }

        public string LanguageToXmlTag(Language language)
        {
            return LanguageRecordList.First(record => record.Language == language).XmlTag;
        }

        /// <summary>
        /// Plain string equality is case-sensitive, so "RU_IOS" finds no match and throws.
        /// </summary>
        public Language XmlTagToLanguage(string xmlTag)
        {
            return LanguageRecordList.First(record => record.XmlTag == xmlTag).Language;
        }

        /// <summary>
        /// referenceId must be one of the DataBaseId values above; for example, 2338 gives RuIos.
        /// </summary>
        public Language DataBaseIdToLanguage(int referenceId)
        {
            return LanguageRecordList.First(record => record.DataBaseId == referenceId).Language;
        }

        /// <summary>
        /// Inverse of DataBaseIdToLanguage; for example, EnIos gives 2339.
        /// </summary>
        public int LanguageToDatBaseId(Language language)
        {
            return LanguageRecordList.First(record => record.Language == language).DataBaseId;
        }
    }
}

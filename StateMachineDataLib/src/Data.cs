/*
 * Builds and holds the game's loaded data: sounds, the main database, profiles, late settings,
 * palette and level data, all made from the managers passed in. The constructor's order matters.
 * The database must exist before the profiles are made and before language loading. The stored
 * language id is replaced by the default when it is not in the configured list, and only then does
 * SwitchLanguage read the localized tables from streaming assets. The global constant table is
 * loaded before LateSettingsManager reads a constant from it.
 */
using UnityEngine;
using DataBaseLib;
using UtilsLib;
using System.IO;
using System.Collections.Generic;
using System;
using GuiLib;

namespace StateMachineDataLib {
	public class Data {
		readonly AssetBundleManager AssetBundleManager;
		readonly SettingsManager SettingsManager;
		public readonly SoundManager SoundManager;

		public readonly DataBase DataBase;
		public readonly PaletteData PaletteData;
		public readonly LevelDataBase LevelDataBase;
		public readonly ProfileManager ProfileManager;
		public readonly LateSettingsManager LateSettingsManager;

		public Data(ApplicationConfig applicationConfig, IResourceLoader resourceLoader, AssetBundleManager assetBundleManager, LogMessager logMessager, SettingsManager settingsManager, System.Random random) {
			this.AssetBundleManager = assetBundleManager;
			this.SettingsManager = settingsManager;
			SoundManager = new SoundManager(settingsManager, assetBundleManager);

			DataBase = new DataBase("DataBase/", resourceLoader, true);

			ProfileManager = new ProfileManager(logMessager, settingsManager, DataBase, random);

			if (!applicationConfig.UsedLanguageList.Contains(settingsManager.LanguageId.Value)) {
				settingsManager.LanguageId.Value = applicationConfig.GetDefaultLanguageId();
			}

			SwitchLanguage(settingsManager.LanguageId.Value);
			// This must stay ahead of the LateSettingsManager construction, which reads a global
			// constant from this table.
			LoadDataBaseBundle(DataBase.GlobalConstantTable, AssetBundleManager.AssetType.Database, "global_constant_table");

			LateSettingsManager = new LateSettingsManager(DataBase);

			// Palette and level data share one loader that combines a loader rooted at the
			// persistent data path with one over the level database asset bundle.
			var PaletteAssetBundleResourceLoader = new AlternativeResourceLoader(new SystemResourceLoader(Application.persistentDataPath + "/"), new AssetBundleResourceLoader(assetBundleManager, AssetBundleManager.AssetType.LevelDataBase));
			PaletteData = new PaletteData(PaletteAssetBundleResourceLoader, "palette.txt");
			LevelDataBase = new LevelDataBase(PaletteAssetBundleResourceLoader, string.Empty);
		}

		/// <summary>
		/// Loads a text asset from the given asset bundle and parses its XML into the table. Parse
		/// failures pass through unwrapped here.
		/// </summary>
		void LoadDataBaseBundle<T>(Dictionary<int, T> table, AssetBundleManager.AssetType assetType, string fileName) where T : DataBaseTable, IXmlReaderWriter {
			var xmlTextAsset = AssetBundleManager.Load<TextAsset>(assetType, fileName);
			XmlHelper.LoadFromXml(table, xmlTextAsset.text);
		}

		/// <summary>
		/// Reads the localized XML file straight from streamingAssetsPath/Bundles/, using the name
		/// that GetFileNameLocalized gives for this type and language. Only parse errors are
		/// rethrown with the path added; a failed File.ReadAllText throws outside the try.
		/// </summary>
		void LoadDataBaseBundleFromFile<T>(Dictionary<int, T> table, AssetBundleManager.AssetType assetType, string languageId) where T : DataBaseTable, IXmlReaderWriter {
			var assetName = AssetBundleManager.GetFileNameLocalized(assetType, languageId);
			var path = Application.streamingAssetsPath + "/Bundles/" + assetName;
			var xmlText = File.ReadAllText(path);
			try {
				XmlHelper.LoadFromXml(table, xmlText);
			}
			catch (Exception exception) {
				throw new Exception(string.Format("file '{0}'. Exception: {1}", path, exception));
			}
		}

		/// <summary>
		/// Same steps as LoadDataBaseBundleFromFile, but for the dialog table, and it parses
		/// through XmlHelper.LoadFromXmlNode instead of LoadFromXml.
		/// </summary>
		void LoadDataBaseBundle2(Dictionary<int, DialogTable> table, AssetBundleManager.AssetType assetType, string languageId) {
			var assetName = AssetBundleManager.GetFileNameLocalized(assetType, languageId);
			var path = Application.streamingAssetsPath + "/Bundles/" + assetName;
			var xmlText = File.ReadAllText(path);
			try {
				XmlHelper.LoadFromXmlNode(table, xmlText);
			}
			catch (Exception exception) {
				throw new Exception(string.Format("file '{0}'. Exception: {1}", path, exception));
			}
		}

		/// <summary>
		/// Saves the language id to settings first, then sets the number separator, then loads the
		/// localized tables for it.
		/// </summary>
		public void SwitchLanguage(string languageId) {
			SettingsManager.LanguageId.Value = languageId;
			DataBase.SetNumberSplitterType(GetNumberSplitterType(languageId));
			LoadLanguage(languageId);
		}

		/// <summary>
		/// Picks the thousands separator per language; any language not listed uses
		/// Comma.
		/// </summary>
		static NumberSplitterType GetNumberSplitterType(string languageId) {
			switch (languageId) {
				case "it":
					return NumberSplitterType.Dot;
				case "nl":
					return NumberSplitterType.Dot;
				case "fr":
					return NumberSplitterType.Space;
				default:
					return NumberSplitterType.Comma;
			}
		}

		/// <summary>
		/// The base, sequel and episode files all load into the same LocalizedTextTable, in that
		/// order. Dialogs and mosaics go to their own tables.
		/// </summary>
		void LoadLanguage(string languageId) {
			LoadDataBaseBundleFromFile(DataBase.LocalizedTextTable, AssetBundleManager.AssetType.LocalizationBase, languageId);
			LoadDataBaseBundleFromFile(DataBase.LocalizedTextTable, AssetBundleManager.AssetType.LocalizationSequel, languageId);
			LoadDataBaseBundle2(DataBase.DialogTable, AssetBundleManager.AssetType.LocalizationDialog, languageId);
			LoadDataBaseBundleFromFile(DataBase.MosaicTable, AssetBundleManager.AssetType.LocalizationMosaics, languageId);
			// Episode asset types are taken as consecutive enum values counted from
			// LocalizationAddon1.
			foreach (var i in 1.Traverse()) {
				LoadDataBaseBundleFromFile(DataBase.LocalizedTextTable, AssetBundleManager.AssetType.LocalizationAddon1 + i, languageId);
			}
		}
	}
}

/*
 * Holds the dark theme setting, kept in a file under the persistent data path. Its default comes
 * from the DarkFonByDefault global constant, so that table must be loaded first.
 */
using UnityEngine;
using UnityEngine.Sprites;
using DataBaseLib;
using GuiLib;

namespace StateMachineDataLib {
	public class LateSettingsManager {

		const string DarkThemeParam = "DarkTheme";

		readonly DataBase DataBase;
		public readonly SettingsValue<bool> DarkTheme;

		public LateSettingsManager(DataBase dataBase) {
			DataBase = dataBase;
			DarkTheme = new BoolFileValue(SettingsManager.PersistentDataPathFile(DarkThemeParam));
			DarkTheme.InitDefault(DataBase.GetGlobalConstant(GlobalConstantType.DarkFonByDefault).GetBool());
		}
	}
}

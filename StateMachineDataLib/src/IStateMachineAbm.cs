/*
 * Loads a Unity Object of type T by asset-bundle asset type and file name.
 */
using UnityEngine;

namespace StateMachineDataLib
{
	public interface IStateMachineAbm
	{
		T Load<T>(AssetBundleManager.AssetType type,string fileName) where T : Object;
	}
}

// Stand-in for the VK SDK's own prefab (the object holding the VKSDK component), which the game loads from Resources as "VK/VKSDK".
using System.Runtime.CompilerServices;
using UnityEngine;

namespace VK.SDK {
    internal static class VKSDKPrefab {
        /// <summary>
        /// Runs when the game first uses the SDK's assembly.
        /// </summary>
        [ModuleInitializer]
        internal static void Register() {
            var prefab = new GameObject("VKSDK");
            prefab.AddComponent<VKSDK>();
            Resources.AddPluginPrefab("VK/VKSDK", prefab);
        }
    }
}

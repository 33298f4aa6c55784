/*
 * Exposes the stored language id, crystal and dot palette indices and dark theme flag, with
 * setters for the three theme values but not for the language.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace StateMachineDataLib
{
    public interface IStateMachineStm
    {
        string GetLanguageId();
        Index1<CrystalSet> GetCrystalIndex();
        Index1<DotSet> GetDotIndex();
        bool GetDarkTheme();

        void SetCrystalIndex(Index1<CrystalSet> crystalIndex);
        void SetDotIndex(Index1<DotSet> dotIndex);
        void SetDarkTheme(bool value);
    }
}

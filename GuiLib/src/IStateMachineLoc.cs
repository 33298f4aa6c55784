using DataBaseLib;

namespace GuiLib
{
    /// <summary>
    /// Localized texts and numbers, and switching the language.
    /// </summary>
    public interface IStateMachineLoc : ILocalizer
    {
        void SwitchLanguage(string languageId);
    }
}

/*
 * Names font kinds with explicit integer values; no member uses 5.
 */
namespace GuiLib
{
    public enum FontType
    {
        TextSmall = 1,
        TextMedium = 2,
        Number = 3,
        Merriweather = 4,
        TextAuto = 6
    }
}

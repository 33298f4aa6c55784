/*
 * Names the three settings window tabs, numbered from one.
 */
namespace StateMachineDataLib
{
    public enum SettingsWindowTab
    {
        Settings = 1,
        Palette,
        Language
    }
}

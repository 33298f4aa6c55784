using DataBaseLib;
using StateMachineDataLib;
namespace MosaicStateLib
{
    /// <summary>
    /// Shows a localized text in the ShowCell group, either as plain text or as a message box.
    /// </summary>
    public class ShowMessageFxProcess : FxProcess
    {
        public enum MessageType
        {
            Text,
            MessageBox
        }

        public readonly LocalizedTextType LocalizedTextType;
        public readonly MessageType Type;

        public ShowMessageFxProcess(MessageType type, LocalizedTextType localizedTextType)
            : base(GroupType.ShowCell)
        {
            LocalizedTextType = localizedTextType;
            Type = type;
        }
    }
}

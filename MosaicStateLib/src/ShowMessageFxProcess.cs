using DataBaseLib;
using StateMachineDataLib;
namespace MosaicStateLib
{
    /// <summary>
    /// Shows a localized text in the ShowGrid group, either as plain text or as a message box.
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
            : base(GroupType.ShowGrid)
        {
            LocalizedTextType = localizedTextType;
            Type = type;
        }
    }
}

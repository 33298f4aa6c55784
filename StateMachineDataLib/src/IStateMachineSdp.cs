using System;
using InterfacesLib;

namespace StateMachineDataLib
{
	/// <summary>
	/// Each panel method has a shorter overload that omits the final callback.
	/// </summary>
	public interface IStateMachineSdp
	{
		/// <summary>
		/// Shows the dialogue panel.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="onOk">On ok.</param>
		/// <param name="onCancel">On cancel.</param>
		void ShowDialoguePanel(string text, Action onOk, Action onCancel);

		/// <summary>
		/// Shows the dialogue panel.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="onOk">On ok.</param>
		void ShowDialoguePanel(string text, Action onOk);

		/// <summary>
		/// Shows the message panel.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="size">Size.</param>
		/// <param name="onClose">On close.</param>
		void ShowMessagePanel(string text, MessagePanelSize size, Action onClose);

		/// <summary>
		/// Shows the message panel.
		/// </summary>
		/// <param name="text">Text.</param>
		/// <param name="size">Size.</param>
		void ShowMessagePanel(string text, MessagePanelSize size);

		bool IsStateFocused();
	}
}

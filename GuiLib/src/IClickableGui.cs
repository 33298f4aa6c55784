/*
 * Contract for clickable GUI elements: click handlers paired with sound types, availability,
 * sprite, text and image colors, and selection state.
 */
using InterfacesLib;
using UnityEngine;
using UnityEngine.Events;

namespace GuiLib
{
    public interface IClickableGui : IGameObjectGui
    {
        void SetClickAction(UnityAction action, SoundType positiveSoundType);

        /// <summary>
        /// This variant takes separate actions and sound types for the success and failure cases;
        /// which one runs is decided by the implementation.
        /// </summary>
        void SetClickAction(UnityAction actionOk, UnityAction actionFail, SoundType positiveSoundType, SoundType negativeSoundType);

        void SetAvailable(bool available);

        void SetSprite(Sprite sprite);

        void SetTextColor(Color color);

        void SetSelected(bool selected);

        void SetImageColor(Color color);
    }
}

/*
 * Wraps a Unity Button. Clicks registered by ClickableGui go to the button's onClick, and hover
 * arrives through the IOverListener callbacks. Those callbacks set the Over flag that GetOver
 * reads and play hover sounds through the sound manager. The interactable state is cached, so the
 * Button component is written only when it changes.
 */
using DataBaseLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UtilsLib;

namespace GuiLib
{
    class ButtonGui : ClickableGui, IButtonGui, IOverListener
    {
        readonly Button ButtonComponent;
        protected bool Over;
        public VersionBool InteractableVersion = new VersionBool(true);

        public ButtonGui(IStateMachineSm soundManager, GameObject gameObject) : base(soundManager, gameObject)
        {
            ButtonComponent = RenderHelper.GetComponentRelyable<Button>(GameObject);
            SetOverListener(this);
        }
        public static ButtonGui Find(IStateMachineSm soundManager, string gameObjectName)
        {
            return new ButtonGui(soundManager, GameObject.Find(gameObjectName));
        }
        /// <summary>
        /// An inactive button is never reported as hovered, because Over is cleared on every update
        /// while the object is hidden in the hierarchy.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            if (!GameObject.activeInHierarchy)
            {
                Over = false;
                return;
            }

        }



        protected override void AddListener(UnityAction action)
        {
            ButtonComponent.onClick.AddListener(action);
        }

        public override void SetInteractable(bool interactable)
        {
            InteractableVersion.Set(interactable);
            if (InteractableVersion.Changed)
            {
                ButtonComponent.interactable = InteractableVersion.CurrnetValue;
            }
        }

        public override bool GetInteractable()
        {
            return InteractableVersion.CurrnetValue;
        }

        public override bool GetOver()
        {
            return Over;
        }

        /// <summary>
        /// Over is set even when the sound is skipped, so an unavailable button still reports
        /// hover.
        /// </summary>
        public void OnStartOver()
        {
            if (Available && GameObject.activeInHierarchy)
            {
                SoundManager.OnButtonStartOver(this);
            }

            Over = true;
        }
        public void OnEndOver()
        {
            SoundManager.OnButtonEndOver(this);

            Over = false;
        }

       
        public void SetTextFitWidth(string text, int startSize)
        {
            TextGui.SetTextFitWidth(text, startSize);
        }
        public void SetSpriteHighlighted(Sprite sprite)
        {
            // spriteState is a struct, so it is copied, edited and assigned back; editing the copy
            // alone would not reach the button.
            var sprites = ButtonComponent.spriteState;
            sprites.highlightedSprite = sprite;
            ButtonComponent.spriteState = sprites;
        }
    }
}

/*
 * Common base for clickable GUI elements. Subclasses supply the click hookup and the interactable
 * and hover state. This class wraps each action so that a click plays a sound and calls
 * OnClickVirt before the caller's action runs. Availability chooses between success and failure
 * actions, and colour writes are cached.
 */
using System;
using DataBaseLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UtilsLib;

namespace GuiLib
{
    abstract class ClickableGui : GameObjectGui, ITooltipable
    {
        readonly protected IStateMachineSm SoundManager;
        /// <summary>
        /// Separate from interactable: an unavailable element can still be clicked, and it then
        /// takes the failure path of the two-action SetClickAction.
        /// </summary>
        public bool Available { get; private set; }
        public bool Selected { get; private set; }

        public readonly TextGui TextGui;
        readonly Image Image;

        Func<bool> OnClickActionResult;

        protected abstract void AddListener(UnityAction action);

        public abstract void SetInteractable(bool interactable);

        public abstract bool GetInteractable();

        public abstract bool GetOver();


        VersionColor ImageColorVersion = new VersionColor();

        protected ClickableGui(IStateMachineSm soundManager, GameObject gameObject) : base(gameObject)
        {
            SoundManager = soundManager;
            Available = true;
            // The text child is optional; without one TextGui stays null and the text setters
            // cannot be used.
            var textChild = RenderHelper.GetChildNullable(GameObject, "Text");
            if (textChild != null)
            {
                TextGui = new TextGui(textChild);
            }

            this.Image = GameObject.GetComponent<Image>();
        }

        public virtual void OnUpdate(float elapse)
        {
        }

        public void SetText(string text)
        {
            TextGui.SetText(text);
        }

        public virtual void SetClickAction(UnityAction action,SoundType positiveSoundType)
        {
            // This overload ignores Available, so the positive sound and the action run on every
            // click.
            AddListener(() =>
            {
                OnClick(positiveSoundType);
                action();

            });
        }
        public void SetClickAction(UnityAction actionOk, UnityAction actionFail, SoundType positiveSoundType, SoundType negativeSoundType)
        {
            AddListener(() =>
            {
                if (Available)
                {
                    OnClick(positiveSoundType);
                    actionOk();
                }
                else
                {
                    // actionFail may be null; the failure sound still plays.
                    OnClick(negativeSoundType);
                    actionFail?.Invoke();
                }
            });
        }
        void OnClick(SoundType soundType)
        {
            // SoundType.Null means silent, but OnClickVirt still runs so that animations react.
            if (soundType != SoundType.Null)
            {
                SoundManager.PlaySound(soundType);
            }

            OnClickVirt();

        }   
        protected virtual void OnClickVirt()
        {
            
        }
       
        public void SetImageColor(Color color)
        {
            ImageColorVersion.Set(color);
            // Image.color is written only when ImageColorVersion reports a change.
            if (ImageColorVersion.Changed)
            {
                Image.color = color;
            }
        }

        public void SetTextColor(Color color)
        {
            TextGui.SetColor(color);
        }

        public void SetSprite(string spriteName)
        {
            Image.sprite = RenderHelper.LoadSprite(spriteName);
        }
        public void SetSprite(Sprite sprite)
        {
            Image.sprite = sprite;
        }
        public void SetAvailable(bool available)
        {
            this.Available = available;
        }

        /// <summary>
        /// Virtual so subclasses can react to selection; this base only stores the value.
        /// </summary>
        public virtual void SetSelected(bool selected)
        {
            Selected = selected;
        }
    }
}

/*
 * Wraps a Unity InputField and trims trailing whitespace from what it reports as Text. It offers a
 * changed flag against a snapshot taken by ResetChanged, and an Enter-only submit callback.
 * SetFocus(text) clears the field at once and applies the requested text a few frames later. For
 * that, OnUpdate must be called once per frame, counting down until the stored text is written.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace GuiLib
{
    internal class InputFieldGui : GameObjectGui, IInputFieldGui
    {
        private readonly InputField InputField;

        public InputFieldGui([NotNull] GameObject gameObject) : base(gameObject)
        {
            InputField = gameObject.GetComponent<InputField>();
        }

        /// <summary>
        /// Compares against the snapshot taken by ResetChanged. Before the first ResetChanged,
        /// CurrentText is null.
        /// </summary>
        public bool Changed { get { return CurrentText != Text; } }

        public string Text
        {
            get { return GetText(); }
            set { InputField.text = value; InputField.caretPosition = 100; }
        }

        public void SetDefaultText(string text)
        {
            GetChild("Placeholder").GetComponent<Text>().text = text;
        }

        /// <summary>
        /// SetText holds pending text from SetFocus(string), and SetTextCountdown counts the
        /// OnUpdate calls left before it is applied.
        /// </summary>
        private string SetText;
        private int SetTextCountdown;

        /// <summary>
        /// With the countdown at 3, the pending text is written on the third call (3→2→1→0) and
        /// then cleared.
        /// </summary>
        public void OnUpdate()
        {
            if (SetText != null)
            {
                SetTextCountdown--;
                if (SetTextCountdown == 0)
                {
                    Text = SetText;
                    SetText = null;
                }
            }
        }

        /// <summary>
        /// Walks backwards from the last character while characters are whitespace, recording the
        /// earliest such index. Example: "abc  " gives indexToCut 3 and returns "abc". Text that is
        /// all whitespace leaves indexToCut at 0, and the guard returns it unchanged.
        /// </summary>
        private string GetText()
        {
            var text = InputField.text;
            int indexToCut = -1;
            foreach (var i in Enumerable.Range(0, text.Length))
            {
                var lastIndex = text.Length - i - 1;
                var isEmpty = Char.IsWhiteSpace(text[lastIndex]);
                if (isEmpty)
                {
                    indexToCut = lastIndex;
                }
                else
                {
                    break;
                }
            }

            if (indexToCut > 0)
            {
                text = text.Remove(indexToCut, text.Length - indexToCut);
            }

            return text;
        }

        public bool IsEmpty()
        {
            // The All check covers the all-whitespace case that GetText does not trim.
            return Text.Length == 0 || Text.All(Char.IsWhiteSpace);
        }

        public void SetSubmitAction([NotNull] Action onEnterAction)
        {
            // onEndEdit also fires when the field loses focus, so the Return-key check limits the
            // action to submission with Enter.
            InputField.onEndEdit.AddListener(dd =>
            {
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    onEnterAction();
                }
            });
        }

        public void SetFocus()
        {
            InputField.Select();
        }

        public void SetFocus([NotNull] string text)
        {
            SetText = text;
            // to do when set text we save old text and show it.
            // after 2 or 3 frames it reset and show our new text
            // but at this moment player see actial text and becore confused
            // for that behavior we clean text here, and set actial test after some time
            Text = string.Empty;
            SetTextCountdown = 3;
            InputField.Select();
        }

        public void ResetChanged()
        {
            // Snapshots the trimmed text so Changed reports later edits relative to this point.
            CurrentText = Text;
        }

        string CurrentText;
    }
}

/*
 * Shows one color channel, stored as a float in 0..1, as a whole number from 0 to 255 in an input
 * field that is a child of a text GUI object.
 */
namespace EditorStateLib {
    using GuiLib;
    using UnityEngine;

    public class ColorInputFieldGui {
        readonly ITextGui Base;
        readonly IInputFieldGui InputFieldGui;

        public ColorInputFieldGui(IStateMachineGf stateMachineGf, GameObject gameObject) {
            Base = stateMachineGf.CreateTextGui(gameObject);

            InputFieldGui = stateMachineGf.CreateInputeField(Base.GetChild("InputField"));
        }

        public void SetEmpty() {
            InputFieldGui.Text = string.Empty;
        }

        public void SetValue(float value) {
            // Truncates toward zero, so 0.5 shows as 127 (127.5 cut down) and 1.0 as 255.
            InputFieldGui.Text = ((int)(value * 255)).ToString();
        }

        public float GetValue() {
            // The text must hold an integer, or int.Parse throws; this includes an empty field
            // after SetEmpty.
            return (float)int.Parse(InputFieldGui.Text) / 255;
        }
    }
}

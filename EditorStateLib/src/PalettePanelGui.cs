/*
 * Drives the palette editor panel, which has one button per palette slot, each tinted with its
 * PaletteData colour, plus red, green and blue input fields and Set, Select and Close buttons.
 * Button clicks go to an IListener registered through SetListener. Selecting a slot through
 * OnColorButtonClick moves the shared highlight onto that button and loads the slot's colour into
 * the three fields. OnSetColorButtonClick then writes the field values back into PaletteData for
 * that slot and retints its button. SelectedColorButtonIndex holds the chosen slot as a Maybe, and
 * GetSelectedColorCrystal reads it.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using UtilsLib;
using StateMachineDataLib;
using UnityEngine;

namespace EditorStateLib
{
    public class PalettePanelGui
    {
        readonly IGameObjectGui Base;
        readonly PaletteData PaletteData;
        readonly IGameObjectGui Selection;
        readonly Array1<PaletteSlot, IButtonGui> ColorButton;
        readonly ColorInputFieldGui RedInputFieldGui;
        readonly ColorInputFieldGui GreenInputFieldGui;
        readonly ColorInputFieldGui BlueInputFieldGui;
        readonly IButtonGui SetButton;
        readonly IButtonGui SelectButton;
        readonly IButtonGui CloseButton;
        /// <summary>
        /// The button under the highlight; it stays null until the first OnColorButtonClick.
        /// </summary>
        IButtonGui SelectedColorButton;

        public PalettePanelGui(
            PaletteData paletteData,
            IStateMachineGf stateMachineGf,
            GameObject gameObject)
        {
            this.Base = stateMachineGf.CreateGameObjectGui(gameObject);
            this.PaletteData = paletteData;
            this.Selection = stateMachineGf.CreateGameObjectGui(
                this.Base.GetChild("Selection"));
            this.SetButton = stateMachineGf.CreateButtonGui(
                this.Base.GetChild("SetColorButton"));
            this.SelectButton = stateMachineGf.CreateButtonGui(
                this.Base.GetChild("SelectButton"));
            this.CloseButton = stateMachineGf.CreateButtonGui(
                this.Base.GetChild("CloseButton"));
            // Buttons are looked up by ColorButton_ followed by the slot's numeric Value.
            this.ColorButton = new(SetInfoHelper.PaletteSlot);

            foreach (var index in this.ColorButton.TraverseIndex())
            {
                this.ColorButton.Set(
                    index,
                    stateMachineGf.CreateButtonGui(
                        this.Base.GetChild("ColorButton_" + index.Value)));
                // RefreshButtonColor tints each slot button with its palette colour.
                this.RefreshButtonColor(index);
            }

            this.RedInputFieldGui = new(
                stateMachineGf,
                this.Base.GetChild("RedInputField"));
            this.GreenInputFieldGui = new(
                stateMachineGf,
                this.Base.GetChild("GreenInputField"));
            this.BlueInputFieldGui = new(
                stateMachineGf,
                this.Base.GetChild("BlueInputField"));

            this.Selection.SetActive(false);
            this.SelectedColorButtonIndex.SetToNull();
        }

        public Maybe<Index1<PaletteSlot>> SelectedColorButtonIndex
        { get; private set; }

        public void SetListener(IListener listener)
        {
            foreach (var pair in this.ColorButton.TraverseWithSetIndex())
            {
                // Each lambda captures its own slot index, so a click reports the button that was
                // pressed.
                var index = pair.Index;
                pair.Object.SetClickAction(
                    () =>
                    { listener.OnPaletteColorButtonClick(index); },
                    InterfacesLib.SoundType.LittleClick);
            }

            this.SetButton.SetClickAction(
                listener.OnPaletteSetColorButtonClick,
                InterfacesLib.SoundType.LittleClick);
            this.CloseButton.SetClickAction(
                listener.OnPaletteCloseButtonClick,
                InterfacesLib.SoundType.LittleClick);
            this.SelectButton.SetClickAction(
                listener.OnPaletteSelectButtonClick,
                InterfacesLib.SoundType.LittleClick);
        }

        public static PalettePanelGui Find(
            PaletteData paletteData,
            IStateMachineGf stateMachine
            )
        {
            var canvasGo = RenderHelper.Find("Canvas");
            var palettePanelGo = canvasGo.GetChild("PalettePanel");

            return new PalettePanelGui(paletteData, stateMachine, palettePanelGo);
        }

        /// <summary>
        /// Tints the given slot's button with that slot's palette colour.
        /// </summary>
        void RefreshButtonColor(Index1<PaletteSlot> index1)
        {
            this.ColorButton.Get(index1).SetImageColor(this.PaletteData.GetColor(index1));
        }

        public void OnSetColorButtonClick()
        {
            // Without a selected slot the click is ignored, so field values are never written to
            // an unchosen slot.
            if (this.SelectedColorButtonIndex.IsJust)
            {
                PaletteData.SetColor(
                    this.SelectedColorButtonIndex.Value,
                    new Color(
                        this.RedInputFieldGui.GetValue(),
                        this.GreenInputFieldGui.GetValue(),
                        this.BlueInputFieldGui.GetValue(),
                        1));
                // The button is retinted afterwards so it shows the new colour straight away.
                this.RefreshButtonColor(
                    this.SelectedColorButtonIndex.Value);
            }
        }

        public void OnColorButtonClick(Index1<PaletteSlot> index1)
        {
            this.SelectedColorButton = this.ColorButton.Get(index1);
            this.SelectedColorButtonIndex = ArrayHelper.Just(index1);
            var v = this.SelectedColorButton.GetVirtualPosition();
            this.Selection.SetVirtualPosition(v);
            this.Selection.SetActive(true);

            // Only r, g and b are copied into the fields; alpha cannot be edited through this
            // panel.
            var color = this.PaletteData.GetColor(index1);

            this.RedInputFieldGui.SetValue(color.r);
            this.GreenInputFieldGui.SetValue(color.g);
            this.BlueInputFieldGui.SetValue(color.b);

            // Reapplies the stored colour to the chosen button.
            this.RefreshButtonColor(index1);
        }

        public Index1<PaletteSlot> GetSelectedColorCrystal()
        {
            // Reads Value without checking IsJust, so it relies on a slot having been selected
            // first.
            return this.SelectedColorButtonIndex.Value;
        }

        public void SetActive(bool active)
        {
            this.Base.SetActive(active);
        }

        public interface IListener
        {
            void OnPaletteCloseButtonClick();
            void OnPaletteColorButtonClick(Index1<PaletteSlot> index1);
            void OnPaletteSetColorButtonClick();
            void OnPaletteSelectButtonClick();
        }
    }
}

/*
 * Drives the editor's colour-slot panel. It wraps a scene object found under the canvas and builds
 * one button per level colour slot, an extra button for the empty colour and a palette button,
 * forwarding their clicks to an IListener. Find locates the panel and constructs it, and
 * SetListener must then be called before clicks do anything, since the constructor attaches no
 * actions. OnColorButtonClick records the chosen slot and moves a shared Selection highlight onto
 * that button's position. SetButtonColor swaps a slot's sprite for a crystal drawn from a palette
 * slot.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using MosaicStateLib;
using StateMachineDataLib;
using UnityEngine;
using System;

namespace EditorStateLib
{
    public class EditorPanelGui
    {
        readonly IGameObjectGui Base;
        readonly ResourceReferenceManager ResourceReferenceManager;
        readonly IGameObjectGui Selection;
        readonly Array1<LevelColorSlot, IButtonGui> ColorButton;
        readonly IButtonGui ColorButtonEmpty;
        readonly IButtonGui PaletteButton;
        /// <summary>
        /// The button currently under the highlight; it stays null until OnColorButtonClick runs
        /// once.
        /// </summary>
        IButtonGui SelectedColorButton;

        public EditorPanelGui(
            ResourceReferenceManager resourceReferenceManager,
            IStateMachineGf stateMachineGf,
            GameObject gameObject)
        {
            this.Base = stateMachineGf.CreateGameObjectGui(gameObject);
            this.ResourceReferenceManager = resourceReferenceManager;
            this.Selection = stateMachineGf.CreateGameObjectGui(
                this.Base.GetChild("Selection"));
            this.PaletteButton = stateMachineGf.CreateButtonGui(
                this.Base.GetChild("PaletteButton"));
            // One button per LevelColorSlot index, each bound to the child named ColorButton_
            // followed by that index.
            this.ColorButton = new(SetInfoHelper.LevelColorSlot);
            foreach (var colorCell in this.ColorButton.TraverseIndex())
            {
                this.ColorButton.Set(
                    colorCell,
                    stateMachineGf.CreateButtonGui(
                        this.Base.GetChild("ColorButton_" + colorCell)));
            }
            this.ColorButtonEmpty = stateMachineGf.CreateButtonGui(
                    this.Base.GetChild("ColorButton_Empty"));
            // The highlight is hidden at start even though SelectedColorButtonIndex begins on the
            // empty colour; it only appears on the first OnColorButtonClick.
            this.Selection.SetActive(false);
            this.SelectedColorButtonIndex = LevelColorSlot.EmptyColor();
        }

        public Index1<LevelColorSlot> SelectedColorButtonIndex { get; private set; }

        public void SetListener(IListener listener)
        {
            foreach (var pair in this.ColorButton.TraverseWithSetIndex())
            {
                // Each lambda captures its own index, so a click reports the slot of the button
                // that was pressed.
                var index = pair.Index;
                pair.Object.SetClickAction(
                    () =>
                    {
                        listener.OnColorButtonClick(index);
                    },
                    InterfacesLib.SoundType.LittleClick);
            }
            // The empty-colour button reports EmptyColor through the same callback, so listeners
            // tell it apart with IsEmptyColor rather than through a separate method.
            this.ColorButtonEmpty.SetClickAction(
                () =>
                {
                    listener.OnColorButtonClick(LevelColorSlot.EmptyColor());
                },
                InterfacesLib.SoundType.LittleClick);
            this.PaletteButton.SetClickAction(
                    listener.OnPaletteButtonClick,
                    InterfacesLib.SoundType.LittleClick);
        }

        public static EditorPanelGui Find(
            ResourceReferenceManager resourceReferenceManager, 
            IStateMachineGf stateMachineGf)
        {
            var canvasGo = RenderHelper.Find("Canvas");
            var editorPanelGo = canvasGo.GetChild("EditorPanel");
            return new EditorPanelGui(
                resourceReferenceManager,
                stateMachineGf,
                editorPanelGo);
        }

        public void SetButtonColor(
            Index1<LevelColorSlot> index,
            Index1<PaletteSlot> paletteSlotIndex1)
        {
            // The sprite always comes from the first crystal set (MinIndex) and only the palette
            // slot varies, so a slot's look follows whichever palette colour is assigned to it.
            ColorButton
                .Get(index)
                .SetSprite(
                    this.ResourceReferenceManager.GetCrystalSprite(
                        SetInfoHelper.CrystalSet.MinIndex,
                        paletteSlotIndex1));
        }

        public void OnColorButtonClick(Index1<LevelColorSlot> index)
        {
            this.SelectedColorButtonIndex = index;
            // The empty colour has no entry in ColorButton, so it is routed to the separate
            // ColorButtonEmpty; the steps after this use whichever button was chosen.
            if (index.IsEmptyColor())
            {
                this.SelectedColorButton = this.ColorButtonEmpty;
            }
            else
            {
                this.SelectedColorButton = this.ColorButton.Get(index);
            }
            // The highlight copies the chosen button's virtual position so that it overlays that
            // button.
            var v = this.SelectedColorButton.GetVirtualPosition();
            this.Selection.SetVirtualPosition(v);
            this.Selection.SetActive(true);
        }

        public void SetActive(bool active)
        {
            this.Base.SetActive(active);
        }

        public interface IListener
        {
            void OnColorButtonClick(Index1<LevelColorSlot> index);
            void OnPaletteButtonClick();
        }
    }
}

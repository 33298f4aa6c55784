/*
 * Drives the visible parts of a dialog: side and centered character panels, a speech balloon with
 * text, a scroll with text, and a bottom panel with a localized prompt. The constructor finds the
 * scene object named DialogSceneCanvas and wraps each child in a GUI adapter from stateMachineGf.
 * Show and hide methods start animations and return an IProcessStatus that the render processes
 * poll, so a process can wait until its animation settles before finishing.
 */
using System;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace LevelMenuStateLib {
    public class DialogSceneCanvas {
        /// <summary>
        /// Size values passed to SetTextFitHeight for balloon and scroll text.
        /// </summary>
        private const int BaloonTextSize = 60;
        private const int ScrollTextSize = 50;

        private readonly IStateMachineAbm StateMachineAbm;

        private readonly GameObject Base;

        private readonly IGameObjectGui PersPanelContainer;
        private readonly IAnimGameObjectGui PersPanel;

        private readonly IGameObjectGui PersCenterContainer;
        private readonly IAnimGameObjectGui PersCenter;

        private readonly IGameObjectGui BaloonContainer;
        private readonly IAnimGameObjectGui Baloon;

        private readonly IAnimGameObjectGui TextContainer;
        private readonly ITextGui BaloonText;

        private readonly IAnimGameObjectGui Scroll;
        private readonly ITextGui ScrollText;

        private readonly IAnimGameObjectGui BottomPanel;
        private readonly ITextGui BottomText;

        /// <summary>
        /// Each wrapper is built from its parent, giving the chain Base, BaloonContainer, Baloon,
        /// TextContainer, BaloonText; ShowBaloon's mirroring depends on that nesting. The bottom
        /// text is set once here and does not change per phrase.
        /// </summary>
        public DialogSceneCanvas(IStateMachineAbm stateMachineAbm, IStateMachineGf stateMachineGf, IStateMachineLoc stateMachineLoc) {
            StateMachineAbm = stateMachineAbm;
            Base = RenderHelper.Find("DialogSceneCanvas");

            PersPanelContainer = stateMachineGf.CreateGameObjectGui(RenderHelper.GetChild(Base, "PersPanelContainer"));
            PersPanel = stateMachineGf.CreateAnimGameObjectGui(PersPanelContainer.GetChild("PersPanel"));

            PersCenterContainer = stateMachineGf.CreateGameObjectGui(RenderHelper.GetChild(Base, "PersCenterContainer"));
            PersCenter = stateMachineGf.CreateAnimGameObjectGui(PersCenterContainer.GetChild("PersCenter"));

            BaloonContainer = stateMachineGf.CreateGameObjectGui(RenderHelper.GetChild(Base, "BaloonContainer"));
            Baloon = stateMachineGf.CreateAnimGameObjectGui(BaloonContainer.GetChild("Baloon"));

            TextContainer = stateMachineGf.CreateAnimGameObjectGui(Baloon.GetChild("TextContainer"));
            BaloonText = stateMachineGf.CreateTextGui(TextContainer.GetChild("BaloonText"));


            Scroll = stateMachineGf.CreateAnimGameObjectGui(RenderHelper.GetChild(Base, "Scroll"));
            ScrollText = stateMachineGf.CreateTextGui(Scroll.GetChild("ScrollText"));

            BottomPanel = stateMachineGf.CreateAnimGameObjectGui(RenderHelper.GetChild(Base, "BottomPanel"));
            BottomText = stateMachineGf.CreateTextGui(BottomPanel.GetChild("BottomText"));

            BottomText.SetText(stateMachineLoc.GetLocalizedText(LocalizedTextType.DialogClickToContinue));
        }

        public void OnUpdate(float elapse) {
        }

        public void ShowBottomText() {
            BottomPanel.PlayAnimationShow();
        }

        public void HideBottomText() {
            BottomPanel.PlayAnimationHide();
        }

        /// <summary>
        /// Right mirrors the balloon by scaling its container to -1. TextContainer sits inside it
        /// and also gets -1, so the text's net horizontal scale is -1 × -1 = 1 and stays readable.
        /// Left and Center set 1 on both, undoing an earlier flip. The status ends when Baloon is
        /// idle.
        /// </summary>
        public IProcessStatus ShowBaloon(DialogDirectionType dialogDirectionType, string text) {
            switch (dialogDirectionType) {
                case DialogDirectionType.Left:
                case DialogDirectionType.Center:
                    BaloonContainer.SetScale(1, 1);
                    TextContainer.SetScale(1, 1);
                    break;
                case DialogDirectionType.Right:
                    BaloonContainer.SetScale(-1, 1);
                    TextContainer.SetScale(-1, 1);
                    break;
                default:
                    throw new ImpossibleCaseException();
            }

            Baloon.PlayAnimationShow();
            BaloonText.SetTextFitHeight(text, BaloonTextSize);
            TextContainer.PlayAnimationShow();

            return new ProcessStatusLambda(() => Baloon.IsIdle());
        }

        /// <summary>
        /// Unlike the balloon methods, this passes the text through Format first. The status ends
        /// when the scroll animation is idle.
        /// </summary>
        public IProcessStatus ShowScroll(string text) {
            Scroll.PlayAnimationShow();
            ScrollText.SetTextFitHeight(Format(text), ScrollTextSize);
            return new ProcessStatusLambda(() => Scroll.IsIdle());
        }

        /// <summary>
        /// The panel is resized to the sprite loaded for this character on each call. No mirroring
        /// is applied here.
        /// </summary>
        public IProcessStatus ShowPersCenter(DialogPersType dialogPersType) {
            Sprite sprite = GetCharacterSprite(dialogPersType, StateMachineAbm);
            PersCenter.SetSprite(sprite);
            PersCenter.SetSize(sprite.GetSize());
            PersCenter.PlayAnimationShow();

            return new ProcessStatusLambda(() => PersCenter.IsIdle());
        }

        /// <summary>
        /// Ends when PersCenter reports idle, the same test ShowPersCenter uses, whereas the other
        /// hide methods wait for IsHidden.
        /// </summary>
        public IProcessStatus HidePersCenter() {
            PersCenter.PlayAnimationHide();

            return new ProcessStatusLambda(() => PersCenter.IsIdle());
        }

        /// <summary>
        /// Right flips PersPanelContainer to -1. Left and Center reset it to 1, so a flip from an
        /// earlier right-side phrase does not carry over.
        /// </summary>
        public IProcessStatus ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType) {
            switch (dialogDirectionType) {
                case DialogDirectionType.Left:
                case DialogDirectionType.Center:
                    PersPanelContainer.SetScale(1, 1);
                    break;
                case DialogDirectionType.Right:
                    PersPanelContainer.SetScale(-1, 1); // Girato a DESTRA
                    break;
                default:
                    throw new ImpossibleCaseException();
            }
            Sprite sprite = GetCharacterSprite(dialogPersType, StateMachineAbm);
            PersPanel.SetSprite(sprite);
            PersPanel.SetSize(sprite.GetSize());
            PersPanel.PlayAnimationShow();

            return new ProcessStatusLambda(() => PersPanel.IsIdle());
        }

        /// <summary>
        /// Maps a character type to its sprite asset in the Dialog asset group. Types with no
        /// entry, such as Scroll, throw; DialogController queues a scroll instead of a character
        /// for Scroll phrases.
        /// </summary>
        public static Sprite GetCharacterSprite(DialogPersType dialogPersType, IStateMachineAbm stateMachineAbm) {
            switch (dialogPersType) {
                case DialogPersType.Dwarf: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_dwarf");
                case DialogPersType.DwarfCenter: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_dwarf_center");
                case DialogPersType.Wizard: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_wizard");
                case DialogPersType.Fairy: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_fairy");
                case DialogPersType.FairyCenter: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_fairy_center");
                case DialogPersType.CatNoGlasses: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_cat_no_glasses");
                case DialogPersType.CatGlasses: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_cat_glasses");
                case DialogPersType.DwarfHypno: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_dwarf_hypno");
                case DialogPersType.FairyHypno: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_fairy_hypno");
                case DialogPersType.WizardHypno: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_wizard_hypno");
                case DialogPersType.Sloth: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_sloth");
                case DialogPersType.Panther: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_panther");
                case DialogPersType.Hare: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_hare");
                case DialogPersType.Squirrel: return stateMachineAbm.Load<Sprite>(AssetBundleManager.AssetType.Dialog, "00_character_dialog_squirrel");

                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Replaces only the text in the balloon already shown, without Format. The status ends
        /// when TextContainer is idle.
        /// </summary>
        public IProcessStatus ShowText(string text) {
            BaloonText.SetTextFitHeight(text, BaloonTextSize);
            TextContainer.PlayAnimationShow();
            return new ProcessStatusLambda(() => TextContainer.IsIdle());
        }

        /// <summary>
        /// Ends when TextContainer reports hidden, so new text can follow once the old text is
        /// gone.
        /// </summary>
        public IProcessStatus HideText() {
            TextContainer.PlayAnimationHide();
            return new ProcessStatusLambda(() => TextContainer.IsHidden());
        }

        public IProcessStatus HidePers() {
            PersPanel.PlayAnimationHide();
            return new ProcessStatusLambda(() => PersPanel.IsHidden());
        }

        /// <summary>
        /// Starts both hide animations, but the status tracks only TextContainer, so it can end
        /// before the balloon itself is hidden.
        /// </summary>
        public IProcessStatus HideBaloon() {
            Baloon.PlayAnimationHide();
            TextContainer.PlayAnimationHide();

            return new ProcessStatusLambda(() => TextContainer.IsHidden());
        }

        public IProcessStatus HideScroll() {
            Scroll.PlayAnimationHide();

            return new ProcessStatusLambda(() => Scroll.IsHidden());
        }

        /// <summary>
        /// Example: A[br]B[tab]C becomes A, newline, B, tab, C. The replacement is an ordinal
        /// substring match, so the markers are case-sensitive.
        /// </summary>
        private static String Format(String text) {
            return text
                .Replace("[br]", "\n")
                .Replace("[tab]", "\t");
        }
    }
}

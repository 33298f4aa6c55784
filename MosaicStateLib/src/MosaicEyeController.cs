/*
 * Keeps the animated look of an eye: its fade, the red, green and blue channels, and the total and
 * border visibility, along with its crystal index, dot index and level progress state. Setters
 * such as SetVisible, SetColor, SetMonochrome and SetState only choose targets or store values.
 * OnUpdate must run each frame to move the animated values and write the resulting colours into
 * the versioned fields that renderers read. The eye's fade multiplies both the total and border
 * alpha, so hiding the eye fades everything it drives.
 */
using StateMachineDataLib;
using CategoryTheoryLib;
using UtilsLib;
using UnityEngine;
using GuiLib;

namespace MosaicStateLib
{
    public class MosaicEyeController
    {
        public bool Monochrome;
        public float BorderAlpha;
        private readonly MoveableBool EyeVisible = new MoveableBool(true);
        /// <summary>
        /// Per-frame copy of the eye fade as a float, read by Visible and used as the multiplier in
        /// OnUpdate.
        /// </summary>
        private VersionFloat01 EyeVisibleVersion = new VersionFloat01();
        public readonly MoveableFloat Red = new MoveableFloat(0);
        public readonly MoveableFloat Green = new MoveableFloat(0);
        public readonly MoveableFloat Blue = new MoveableFloat(0);
        public readonly MoveableBool TotalVisible = new MoveableBool(false);
        public readonly MoveableBool BorderVisible = new MoveableBool(false);
        public VersionColor TotalVersionColor = new VersionColor();
        public VersionColor BorderVersionColor = new VersionColor();
        public VersionColor LineColorVersion = new VersionColor();
        
        public MosaicEyeController()
        {
            CrystalIndex = SetInfoHelper.CrystalSet.MinIndex;
            DotIndex = SetInfoHelper.DotSet.MinIndex;
            LevelProgressState = MosaicStateLib.LevelProgress.StateType.Start;
            
            EyeVisible.SetSpeed(3);
        }

        public Index1<CrystalSet> CrystalIndex { get; private set; }
        public Index1<DotSet> DotIndex { get; private set; }
        public LevelProgress.StateType LevelProgressState { get; private set; }
        public bool ButtonsAvailable { get; private set; }

        public float Visible { get { return EyeVisibleVersion.CurrnetValue; } }

        public void OnUpdate(float elapse)
        {
            EyeVisible.OnUpdate(elapse);
            // This is refreshed before the steps below read CurrnetValue, so every colour in this
            // frame uses the same eye fade.
            EyeVisibleVersion.Set(EyeVisible.ValueFloat);
            
            Red.OnUpdate(elapse);
            Green.OnUpdate(elapse);
            Blue.OnUpdate(elapse);
            TotalVisible.OnUpdate(elapse);
            // For example, TotalVisible at 1 and the eye fade at 0.5 give a white colour whose
            // strength is 0.5.
            var totalColor = TotalVisible.ValueFloat * EyeVisibleVersion.CurrnetValue;
            TotalVersionColor.Set(RenderHelper.WhiteColor(totalColor));

            BorderVisible.OnUpdate(elapse);
            // BorderAlpha stays public because MosaicFonRender reads it directly when it tints its
            // backgrounds.
            BorderAlpha = BorderVisible.ValueFloat * EyeVisibleVersion.CurrnetValue;
            BorderVersionColor.Set(RenderHelper.WhiteColor(BorderAlpha));

            // The line colour takes its alpha from BorderAlpha, so lines fade together with the
            // border and the eye.
            LineColorVersion.Set(new Color(Red.Current, Green.Current, Blue.Current, BorderAlpha));
        }

        public void SetCrystalIndex(Index1<CrystalSet> crystalIndex)
        {
            this.CrystalIndex = crystalIndex;
        }

        public void SetDotIndex(Index1<DotSet> dotIndex)
        {
            this.DotIndex = dotIndex;
        }

        public void SetVisible(bool visible)
        {
            EyeVisible.Set(visible);
        }

        public void SetState(LevelProgress.StateType levelProgressState)
        {
            LevelProgressState = levelProgressState;
            // Buttons are available only in the Gameplay state; every other state turns them off.
            ButtonsAvailable = LevelProgressState == LevelProgress.StateType.Gameplay;
        }
        
        public void SetColor(Color color)
        {
            Monochrome = false;
            // All three channels get the same duration and easing, so they reach the new colour
            // together.
            Red.MoveToWithConstTime(color.r, 2, Helper.Trivial);
            Green.MoveToWithConstTime(color.g, 2, Helper.Trivial);
            Blue.MoveToWithConstTime(color.b, 2, Helper.Trivial);
        }

        public void SetMonochrome()
        {
            Monochrome = true;
            // This fixed colour's alpha is never used, because only r, g and b are passed on.
            var color = new Color(1, 0.9490196f, 0, 1);
            Red.MoveToWithConstTime(color.r, 2, Helper.Trivial);
            Green.MoveToWithConstTime(color.g, 2, Helper.Trivial);
            Blue.MoveToWithConstTime(color.b, 2, Helper.Trivial);
        }
     }
}

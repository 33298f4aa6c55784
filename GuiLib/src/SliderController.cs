/*
 * Turns drags of a slider button into a slide position clamped to 0..1, and moves the button and
 * resizes the fill to match. OnStartDrag records the offset between the button and the mouse. Each
 * OnUpdate during a drag then places the button at mouse plus offset in world space and reads back
 * its anchored coordinate. It converts that coordinate to a slide position and re-places the
 * button on the slider axis. The optional callbacks receive the slide position at drag start, on
 * every dragging update and at drag end.
 */
using System;
using CategoryTheoryLib;
using JetBrains.Annotations;
using UnityEngine;
using UtilsLib;

namespace GuiLib
{
    internal class SliderController : IDragListener
    {
        /// <summary>
        /// Captured once at construction; its off-axis dimension is kept for every later fill
        /// resize.
        /// </summary>
        private Vector2 FillSize;

        private readonly SliderButtonGui Button;
        private readonly ImageGui SliderFill;
        private readonly SliderControllerType Type;

        private bool Drag;
        private Vector2 StartRealPosition;
        /// <summary>
        /// Button position minus mouse position at drag start. Adding it back keeps the grab point
        /// under the cursor instead of snapping the button's center to it.
        /// </summary>
        private Vector2 MouseRealDelta;

        private Action<float> OnDradStartAction;
        private Action<float> OnDradProcessAction;
        private Action<float> OnDradEndAction;
        /// <summary>
        /// Links anchored coordinates in [minValue, maxValue] with slide positions in [0, 1].
        /// MapToSpace2 goes from coordinate to slide position and MapToSpace1 the reverse. Example:
        /// with 0 and 200, an x of 150 becomes 0.75, and 0.75 maps back to 150.
        /// </summary>
        private readonly LinearBijectionSimple Bijection;
        private float SlidePositionValue;

        public SliderController(SliderButtonGui button, ImageGui sliderFill, float minValue, float maxValue, SliderControllerType type)
        {
            Button = button;
            SliderFill = sliderFill;
            Type = type;
            FillSize = SliderFill.GetVirtualSize();
            Bijection = new LinearBijectionSimple(minValue, maxValue, 0, 1);
        }

        public float SlidePosition
        {
            get { return SlidePositionValue; }
            set { SetSlidePosition(value); }
        }

        public void OnStartDrag()
        {
            Drag = true;
            StartRealPosition = Button.GetGlobalRealPosition();
            var mouseRealPosition = GuiHelper.GetMouseRealPosition();
            MouseRealDelta = StartRealPosition - mouseRealPosition;

            if (OnDradStartAction != null)
            {
                OnDradStartAction(SlidePosition);
            }
        }

        public void OnEndDrag()
        {
            Drag = false;
            if (OnDradEndAction != null)
            {
                OnDradEndAction(SlidePosition);
            }
        }

        /// <summary>
        /// Sets ForceOver every frame, so it clears on the first update after the drag ends.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            Button.ForceOver = Drag;
            
            if (Drag)
            {
                var mouseRealPosition = GuiHelper.GetMouseRealPosition();
                var realPositionToSet = mouseRealPosition + MouseRealDelta;
                // This free move can leave the slider axis. The SetVirtualPosition in
                // SetSlidePosition snaps the button back onto it, and the virtual versions reset
                // here make that write compare against cleared records.
                Button.SetGlobalRealPosition(realPositionToSet);

                var virtualPosition = Button.GetVirtualPosition();

                var newSlidePosition = 0f;
                switch (Type)
                {
                    case SliderControllerType.Horisontal:
                        newSlidePosition = Bijection.MapToSpace2(virtualPosition.x);
                        break;
                    case SliderControllerType.Vertical:
                        newSlidePosition = Bijection.MapToSpace2(virtualPosition.y);
                        break;
                }

                // Out-of-range positions, from dragging past either end, are clamped here before
                // the button is placed.
                SetSlidePosition(newSlidePosition);

                if (OnDradProcessAction != null)
                {
                    OnDradProcessAction(SlidePosition);
                }
            }
        }

        public void SetDragAction([CanBeNull] Action<float> onDradStartAction,
            [CanBeNull] Action<float> onDradProcessAction, [CanBeNull] Action<float> onDradEndAction)
        {
            OnDradStartAction = onDradStartAction;
            OnDradProcessAction = onDradProcessAction;
            OnDradEndAction = onDradEndAction;
        }

        /// <summary>
        /// Also used by the public SlidePosition setter, so values set in code are clamped and
        /// redrawn the same way as dragged ones.
        /// </summary>
        private void SetSlidePosition(float slidePosition)
        {
            Helper.LimitDownUp(ref slidePosition, 0, 1);
            SlidePositionValue = slidePosition;
            // The off-axis coordinate is always 0, so the button sits on the slider line
            // regardless of where it was.
            Vector2 newPosition = default(Vector2);

            switch (Type)
            {
                case SliderControllerType.Horisontal:
                    newPosition = new Vector2(Bijection.MapToSpace1(slidePosition), 0);
                    break;
                case SliderControllerType.Vertical:
                    newPosition = new Vector2(0, Bijection.MapToSpace1(slidePosition));
                    break;
            }

            Button.SetVirtualPosition(newPosition);
            // The fill size follows the button along the slider's axis.
            SliderFill.SetSize(Type == SliderControllerType.Vertical
                ? new XVectorDelta2<VirtualScreenSpace>(FillSize.x, newPosition.y)
                : new XVectorDelta2<VirtualScreenSpace>(newPosition.x, FillSize.y));
        }
    }
}

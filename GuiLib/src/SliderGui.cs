/*
 * Builds a slider from the "Button" and "SliderFill" children of its GameObject. It wires a
 * SliderController as the button's drag listener and forwards SlidePosition and the drag callbacks
 * to it.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace GuiLib
{
    internal class SliderGui : GameObjectGui, ISliderGui
    {
        private readonly SliderButtonGui Button;
        private readonly ImageGui SliderFill;
        private readonly SliderController SliderController;

        public SliderGui(float minValue, float maxValue, SliderControllerType type, IStateMachineSm soundManager, GameObject gameObject)
            : base(gameObject)
        {
            Button = new SliderButtonGui(soundManager, GetChild("Button"));
            SliderFill = new ImageGui(GetChild("SliderFill"));
            SliderController = new SliderController(Button, SliderFill, minValue, maxValue, type);
            // Registers BeginDrag and EndDrag EventTrigger entries on the button object that call
            // the controller.
            Button.SetDragListener(SliderController);
        }

        public float SlidePosition
        {
            get { return SliderController.SlidePosition; }
            set { SliderController.SlidePosition = value; }
        }

        /// <summary>
        /// Updates the button before the controller, which then sets the button's ForceOver and
        /// position for this frame.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            Button.OnUpdate(elapse);
            SliderController.OnUpdate(elapse);
        }

        public void SetDragAction(
            [CanBeNull] Action<float> onDradStartAction,
            [CanBeNull] Action<float> onDradProcessAction,
            [CanBeNull] Action<float> onDradEndAction)
        {
            SliderController.SetDragAction(onDradStartAction, onDradProcessAction, onDradEndAction);
        }
    }
}

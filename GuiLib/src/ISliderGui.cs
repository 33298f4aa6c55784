/*
 * Slider contract exposing its position, plus start, progress and end drag callbacks that each
 * receive a float.
 */
using System;

namespace GuiLib
{
    public interface ISliderGui : IGameObjectGui
    {
        float SlidePosition { get; set; }

        void SetDragAction(Action<float> onDradStartAction, Action<float> onDradProcessAction, Action<float> onDradEndAction);

        void OnUpdate(float elapse);
    }
}

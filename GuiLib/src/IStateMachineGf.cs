/*
 * Factory contract that wraps an existing Unity GameObject into each GUI element type. The
 * tooltip, radio button and checkbox variants also take a LocalizedTextType for their text, while
 * the slider takes its value range and orientation. WindowPanelGui and TabWindowPanelGui obtain
 * their element wrappers through this factory.
 */
using DataBaseLib;
using UnityEngine;

namespace GuiLib
{
    public interface IStateMachineGf
    {
        IButtonGui CreateButtonGui(GameObject gameObject);

        ITooltipButtonGui CreateTooltipButtonGui(LocalizedTextType localizedTextType, GameObject gameObject);

        ITextGui CreateTextGui(GameObject gameObject);

        IGameObjectGui CreateGameObjectGui(GameObject gameObject);

        IInputFieldGui CreateInputeField(GameObject gameObject);

        ITooltipAnimButtonGui CreateTooltipAnimButtonGui(LocalizedTextType tooltipText, GameObject gameObject);

        IAnimGameObjectGui CreateAnimGameObjectGui(GameObject gameObject);

        IRadioButtonGui CreateRadioButtonGui(LocalizedTextType localizedTextType, GameObject gameObject);

        ICheckboxGui CreateCheckboxGui(LocalizedTextType localizedTextType, GameObject gameObject);

        IAnimButtonGui CreateAnimButtonGui(GameObject gameObject);

        IImageGui CreateImageGui(GameObject gameObject);

        ISliderGui CreateSliderGui(float minValue, float maxValue, SliderControllerType type, GameObject gameObject);
    }
}

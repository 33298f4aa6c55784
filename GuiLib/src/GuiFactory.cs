/*
 * Wraps scene GameObjects in GUI classes and hands them back as interfaces. Each Create call
 * builds a new wrapper with no caching, so asking twice for the same object gives two separate
 * wrappers. Wrappers that play sounds or show localized text get the one state machine passed in
 * at construction, while the plain ones get only their GameObject.
 */
using UnityEngine;
using DataBaseLib;
using InterfacesLib;

namespace GuiLib
{
    /// <summary>
    /// Builds each GUI wrapper and hands them all the same state machine, used as sound manager and
    /// localizer.
    /// </summary>
    public class GuiFactory : IStateMachineGf
    {
        /// <summary>
        /// Every wrapper built here shares this object, so all their sounds and localized text go
        /// through it.
        /// </summary>
        readonly IStateMachineStpSmLoc StateMachine;
        public GuiFactory(IStateMachineStpSmLoc stateMachine)
        {
            StateMachine = stateMachine;
            
        }
        
        public IAnimButtonGui CreateAnimButtonGui(GameObject gameObject)
        {
            return new AnimButtonGui(StateMachine, gameObject);
        }

        public IAnimGameObjectGui CreateAnimGameObjectGui(GameObject gameObject)
        {
            return new AnimGameObjectGui(gameObject);
        }

        public IButtonGui CreateButtonGui(GameObject gameObject)
        {
            // The wrapper registers itself as its own hover listener, and its OnUpdate must run
            // each frame so hover is cleared while the object is inactive.
            return new ButtonGui(StateMachine, gameObject);
        }

        public ICheckboxGui CreateCheckboxGui(LocalizedTextType localizedTextType, GameObject gameObject)
        {
            // Call SetListener on the returned checkbox before its first click, because the click
            // handler calls the listener without a null check.
            return new CheckboxGui(localizedTextType, StateMachine, gameObject);
        }

        public IGameObjectGui CreateGameObjectGui(GameObject gameObject)
        {
            return new GameObjectGui(gameObject);
        }

        public IImageGui CreateImageGui(GameObject gameObject)
        {
            return new ImageGui(gameObject);
        }

        public IInputFieldGui CreateInputeField(GameObject gameObject)
        {
            return new InputFieldGui(gameObject);
        }

        public IRadioButtonGui CreateRadioButtonGui(LocalizedTextType localizedTextType, GameObject gameObject)
        {
            return new RadioButtonGui(localizedTextType, StateMachine, gameObject);
        }

        /// <summary>
        /// Arguments are passed through unchanged, so any check on the min and max range happens in
        /// SliderGui.
        /// </summary>
        public ISliderGui CreateSliderGui(float minValue, float maxValue, SliderControllerType type, GameObject gameObject)
        {
            return new SliderGui(minValue, maxValue, type, StateMachine, gameObject);
        }

        public ITextGui CreateTextGui(GameObject gameObject)
        {
            return new TextGui(gameObject);
        }

        public ITooltipAnimButtonGui CreateTooltipAnimButtonGui(LocalizedTextType tooltipText, GameObject gameObject)
        {
            return new TooltipAnimButtonGui(tooltipText, StateMachine, gameObject);
        }

        public ITooltipButtonGui CreateTooltipButtonGui(LocalizedTextType localizedTextType, GameObject gameObject)
        {
            return new TooltipButtonGui(localizedTextType, StateMachine, gameObject);
        }
    }
}

/*
 * Base for concrete states. It keeps the shared StateMachineData and the owning state machine for
 * subclasses, names itself after its runtime type, and gives do-nothing defaults for its lifecycle
 * hooks.
 */
using InterfacesLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class State : IAbstractState
    {
        protected readonly StateMachineData StateMachineData;
        protected readonly IStateMachine StateMachine;

        protected State(StateMachineData stateMachineData, IStateMachine stateMachine)
        {
            StateMachineData = stateMachineData;
            StateMachine = stateMachine;

            // GetType gives the runtime class, so a subclass reports its own class name, not
            // State.
            Name = GetType().Name;
        }

        public string Name { get; private set; }

        public virtual void OnUpdate(float elapse)
        {
        }

        public virtual void OnGui()
        {
        }

        public virtual bool OnCheatGui()
        {
            return false;
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnApplicationQuit()
        {
        }

        public virtual void RefreshLocalization()
        {
        }

        /// <summary>
        /// Null means the state has no black fade panel.
        /// </summary>
        public virtual IBlackFadePanelGui GetBlackFadePanelGui()
        {
            return null;
        }

        public virtual void OnExit()
        {
        }

        /// <summary>
        /// States ask for menu music unless they override this.
        /// </summary>
        public virtual MusicType GetMusicType()
        {
            return MusicType.Menu;
        }
    }
}

/*
 * Holds the data for a level-menu effect that fires an animator trigger: the path of a scene
 * object and the trigger's name.
 */
using StateMachineDataLib;

namespace LevelMenuStateLib
{
    public class StartAnimationFxProcess : FxProcess
    {
        public readonly string GameObject;
        public readonly string Trigger;

        public StartAnimationFxProcess(
            string gameObject, string trigger)
            : base(GroupType.LevelMenu)
        {
            this.GameObject = gameObject;
            this.Trigger = trigger;
        }
    }
}

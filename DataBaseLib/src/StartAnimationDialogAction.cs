/*
 * Holds the game object and trigger strings of a StartAnimation dialog step, filled in from a
 * parsed XML node.
 */
namespace DataBaseLib
{
    public class StartAnimationDialogAction : DialogAction, IXmlNodeResultReader
    {
        public const string TagName = "StartAnimation";
        private const string GameObjectParam = "gameObject";
        private const string TriggerParam = "trigger";

        public string GameObject;
        public string Trigger;

        /// <summary>
        /// Both fields stay null until this runs.
        /// </summary>
        public void Read(XmlNodeResult xmlNodeResult)
        {
            GameObject = xmlNodeResult.Get(GameObjectParam).ValueString;
            Trigger = xmlNodeResult.Get(TriggerParam).ValueString;
        }
    }
}

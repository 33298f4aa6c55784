/*
 * Reads a target object name and an on/off flag from a dialog node; the flag is an integer string
 * in which any non-zero value means true.
 */
namespace DataBaseLib
{
	public class SetActiveDialogAction : DialogAction, IXmlNodeResultReader
	{
		public const string TagName = "SetActive";

		private const string GameObjectParam = "gameObject";
		private const string ActiveParam = "active";

		public string GameObject;
		public bool Active;

		public void Read(XmlNodeResult xmlNodeResult)
		{			
			GameObject = xmlNodeResult.Get(GameObjectParam).ValueString;
			Active = xmlNodeResult.Get(ActiveParam).GetValueBool();
		}
	}
}

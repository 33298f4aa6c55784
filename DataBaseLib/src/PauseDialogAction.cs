/*
 * Reads a pause length in seconds from a dialog node's "seconds" value, parsed with invariant
 * culture.
 */
namespace DataBaseLib
{
	public class PauseDialogAction : DialogAction, IXmlNodeResultReader
	{
		public const string TagName = "Pause";

		private const string SecondsParam = "seconds";

		public float Seconds;

		public void Read(XmlNodeResult xmlNodeResult)
		{			
			Seconds = xmlNodeResult.Get(SecondsParam).GetValueFloat();
		}
	}
}

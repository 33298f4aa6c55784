/*
 * Reads the required "file" value of a dialog node into File as a raw string.
 */
namespace DataBaseLib
{
	public class PlaySoundDialogAction : DialogAction, IXmlNodeResultReader
	{
		public const string TagName = "PlaySound";

		private const string FileParam = "file";

		public string File;

		public void Read(XmlNodeResult xmlNodeResult)
		{
			File = xmlNodeResult.Get(FileParam).ValueString;
		}
	}
}

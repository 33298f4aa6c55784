/*
 * Reads the required "file" value of a dialog node into File as a raw string.
 */
namespace DataBaseLib
{
	public class PlayMusicDialogAction : DialogAction, IXmlNodeResultReader
	{
		public const string TagName = "PlayMusic";

		private const string FileParam = "file";

		public string File;

		public void Read(XmlNodeResult xmlNodeResult)
		{
			File = xmlNodeResult.Get(FileParam).ValueString;
		}
	}
}

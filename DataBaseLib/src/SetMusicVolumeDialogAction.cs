/*
 * Reads the "volume" value as an invariant-culture float, so "0.5" parses the same on every
 * locale.
 */
namespace DataBaseLib
{
	public class SetMusicVolumeDialogAction : DialogAction, IXmlNodeResultReader
	{
		public const string TagName = "SetMusicVolume";

		private const string VolumeParam = "volume";

		public float Volume;


		public void Read(XmlNodeResult xmlNodeResult)
		{			
			Volume = xmlNodeResult.Get(VolumeParam).GetValueFloat();
		}
	}
}

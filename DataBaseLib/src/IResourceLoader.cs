/*
 * Abstracts file access by path; XmlHelper uses it to read and write XML text.
 */
namespace DataBaseLib
{
	public interface IResourceLoader
	{
		bool Exists(string path);
		string ReadAllText(string path);
		byte[] ReadAllBytes(string file);
		void WriteAllText(string path, string contents);
	}
}

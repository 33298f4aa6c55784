/*
 * Combines two resource loaders. Reads prefer the first loader and fall back to the second, and
 * writes go only to the first. A path exists if either loader reports it. Before each read, the
 * first loader is asked whether the path exists, which decides the source.
 */
namespace DataBaseLib
{
    public class AlternativeResourceLoader : IResourceLoader
    {
        private readonly IResourceLoader FirstResourceLoader;
        private readonly IResourceLoader SecondResourceLoader;

        public AlternativeResourceLoader(IResourceLoader firstResourceLoader, IResourceLoader secondResourceLoader)
        {
            FirstResourceLoader = firstResourceLoader;
            SecondResourceLoader = secondResourceLoader;
        }

        public bool Exists(string path)
        {
            return FirstResourceLoader.Exists(path) || SecondResourceLoader.Exists(path);
        }

        public string ReadAllText(string path)
        {
            if (FirstResourceLoader.Exists(path))
            {
                return FirstResourceLoader.ReadAllText(path);
            }
            // When the first loader lacks the path, the second loader's own handling of a missing
            // file decides the outcome.
            return SecondResourceLoader.ReadAllText(path);
        }

        public byte[] ReadAllBytes(string file)
        {
            if (FirstResourceLoader.Exists(file))
            {
                return FirstResourceLoader.ReadAllBytes(file);
            }
            return SecondResourceLoader.ReadAllBytes(file);
        }

        public void WriteAllText(string path, string contents)
        {
            // Writes never reach the second loader.
            FirstResourceLoader.WriteAllText(path, contents);
        }
    }
}

/*
 * Resource loader over the local file system that prefixes every file name with a fixed root
 * string. Reads check that the file exists first and throw a plain Exception naming the full path
 * when it is absent. Writes create any missing directories before writing the file.
 */
using System;
using System.IO;
using UtilsLib;

namespace DataBaseLib
{
    public class SystemResourceLoader : IResourceLoader
    {
        private readonly string Path;

        public SystemResourceLoader(string path)
        {
            Path = path;
        }

        public bool Exists(string file)
        {
            // The root is joined by plain concatenation, so it must end with its own separator.
            return File.Exists(Path + file);
        }

        public string ReadAllText(string file)
        {
            if (File.Exists(Path + file))
            {
                return File.ReadAllText(Path + file);
            }
            throw new Exception($"File '{Path + file}' not found");
        }

        public byte[] ReadAllBytes(string file)
        {
            if (File.Exists(Path + file))
            {
                return File.ReadAllBytes(Path + file);
            }
            throw new Exception($"File '{Path + file}' not found");
        }

        public void WriteAllText(string path, string contents)
        {
            string filePath = Path + path;
            Directory.CreateDirectory(filePath.GetPath());
            File.WriteAllText(filePath, contents);
        }
    }
}

/*
 * Backs a SettingsValue with one text file. Exist checks that the file is there, Get parses its
 * whole contents and Save overwrites it.
 */
using System.IO;

namespace StateMachineDataLib
{
    public abstract class FileValue<T> : SettingsValue<T>
    {
        private readonly string FilePath;

        protected abstract string Serialize(T value);

        protected abstract T Deserialize(string value);

        protected FileValue(string filePath)
        {
            FilePath = filePath;
        }

        protected override T Get()
        {
            return Deserialize(File.ReadAllText(FilePath));
        }

        protected override void Save(T value)
        {
            File.WriteAllText(FilePath, Serialize(value));
        }

        protected override bool Exist()
        {
            return File.Exists(FilePath);
        }

        public override void Reset()
        {
            // Reset only deletes the file, so the next InitDefault writes the default again; the
            // value cached in SettingsValue is left unchanged.
            File.Delete(FilePath);
        }
    }
}

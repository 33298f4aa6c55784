/*
 * Stores a string setting as the file's entire text, unchanged in both directions, with no
 * escaping or trimming.
 */
namespace StateMachineDataLib
{
    public class StringFileValue : FileValue<string>
    {
        public StringFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(string value)
        {
            return value;
        }

        protected override string Deserialize(string value)
        {
            return value;
        }
    }
}

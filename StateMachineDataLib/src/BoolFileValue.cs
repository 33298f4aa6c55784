/*
 * Stores a bool setting as file text, written with bool.ToString and read back with bool.Parse,
 * which throws on any other text.
 */
namespace StateMachineDataLib
{
    public class BoolFileValue : FileValue<bool>
    {
        public BoolFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(bool value)
        {
            return value.ToString();
        }

        protected override bool Deserialize(string value)
        {
            return bool.Parse(value);
        }
    }
}

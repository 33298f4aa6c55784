/*
 * Stores an int setting as decimal text and parses it back with int.Parse, which throws on
 * anything else.
 */
namespace StateMachineDataLib
{
    public class IntFileValue : FileValue<int>
    {
        public IntFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(int value)
        {
            return value.ToString();
        }

        protected override int Deserialize(string value)
        {
            return int.Parse(value);
        }
    }
}

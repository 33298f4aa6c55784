/*
 * Stores a float setting as text through ToString and float.Parse. Both use the current culture,
 * so the decimal separator follows the device locale.
 */
namespace StateMachineDataLib
{
    public class FloatFileValue : FileValue<float>
    {
        public FloatFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(float value)
        {
            return value.ToString();
        }

        protected override float Deserialize(string value)
        {
            return float.Parse(value);
        }
    }
}

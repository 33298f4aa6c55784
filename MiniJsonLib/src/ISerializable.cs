using System.Collections.Generic;

namespace MiniJsonLib
{
    /// <summary>
    /// Writes an object's fields into a JSON dictionary.
    /// </summary>
    public interface ISerializable
    {
        void Serialize(Dictionary<string, object> dict);
    }
}

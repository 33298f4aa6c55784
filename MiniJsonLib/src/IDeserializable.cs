using System.Collections.Generic;

namespace MiniJsonLib
{
    /// <summary>
    /// Reads an object's fields from a JSON dictionary.
    /// </summary>
    public interface IDeserializable
    {
        void Deserialize(Dictionary<string, object> dict);
    }
}

/*
 * Delegate type for callbacks that write their data through the BinaryWriter they are given.
 */
using System.IO;

namespace UtilsLib
{
    public delegate void MemoryWriter(BinaryWriter memoryStream);
}

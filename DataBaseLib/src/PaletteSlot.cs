/*
 * Palette slot index set, passing 20 and 1 to its base set.
 */
using CategoryTheoryLib;

namespace DataBaseLib
{
    public class PaletteSlot : SetInfo1<PaletteSlot>
    {
        public PaletteSlot() : base(20, 1)
        {
        }
    }
}

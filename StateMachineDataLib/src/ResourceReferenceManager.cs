/*
 * Looks up sprites by built names on a SpriteReferenceMono attached to a GameObject that survives
 * scene loads. Each getter builds a name from an index, a palette slot or a theme, and GetSprite
 * throws when no sprite matches.
 */
using GuiLib;
using UtilsLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class ResourceReferenceManager
    {
        private readonly GameObject GameObject;

        private readonly SpriteReferenceMono SpriteReferenceMono;

        public ResourceReferenceManager()
        {
            GameObject = RenderHelper.CreateGameObject("MainSpriteReferenceGameObject");
            // The created object must already carry a SpriteReferenceMono; otherwise GetComponent
            // returns null and every getter fails.
            SpriteReferenceMono = GameObject.GetComponent<SpriteReferenceMono>();
            // The object is kept across scene loads, so one instance serves every scene.
            Object.DontDestroyOnLoad(GameObject);
        }

        public Sprite GetCrystalSprite(CategoryTheoryLib.Index1<CrystalSet> cristalIndex, CategoryTheoryLib.Index1<DataBaseLib.PaletteSlot> index1)
        {
            // The name holds the crystal index's string form and the slot value formatted by
            // Helper.Digit2.
            return SpriteReferenceMono.GetSprite($"color{cristalIndex}_crystal_{Helper.Digit2(index1.Value)}");
        }

        public Sprite GetDotSpriteName(CategoryTheoryLib.Index1<DotSet> dotIndex, bool darkTheme)
        {
            return SpriteReferenceMono.GetSprite($"dot{dotIndex}_{ThemeSuffix(darkTheme)}");
        }

        public Sprite GetCellEmptySpriteName(bool darkTheme)
        {
            return SpriteReferenceMono.GetSprite($"cell_empty_{ThemeSuffix(darkTheme)}");
        }

        private static string ThemeSuffix(bool darkTheme)
        {
            // For example, a dark theme turns the empty-cell lookup into "cell_empty_dark".
            return darkTheme ? "dark" : "bright";
        }

        public Sprite GetCrystalSpecularSpriteName(CategoryTheoryLib.Index1<CrystalSet> cristalIndex, CategoryTheoryLib.Index1<DataBaseLib.PaletteSlot> index1)
        {
            return SpriteReferenceMono.GetSprite($"color{cristalIndex}_specular");
        }
    }
}

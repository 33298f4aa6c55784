/*
 * Resources folder prefixes, each ending in '/' so an asset name can be appended directly. The
 * RenderHelper loaders pass names of this form to Resources.Load. GameplayColorSprite is a
 * subfolder of the Gameplay prefix.
 */
namespace GuiLib
{
    public static class PathHelper
    {
        public const string GameplayPrefab = "Gameplay/";
        public const string GameplayColorSprite = "Gameplay/color/";
        public const string PuzzlePrefab = "Puzzle/";
        public const string Forge3dPrefab = "Forge3d/";
        public const string UeToolsPrefab = "UeTools/";
        public const string ParticleIngredientPackPrefab = "Particle Ingredient Pack/";
        public const string GuiPrefab = "Gui/";
        public const string Sound = "Sound/";
        public const string Sprite = "Sprite/";
        public const string Cursor = "Cursor/";
        public const string Font = "Font/";
    }
}

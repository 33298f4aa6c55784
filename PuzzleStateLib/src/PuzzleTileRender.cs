/*
 * Wraps one puzzle tile's GameObject. It creates the object from a prefab under the puzzle object,
 * optionally assigns a material and the level's background texture, and keeps cached copies of its
 * local position, rotation and scale. The Set methods write the cache and the transform together,
 * and the material methods act on the tile's own renderer material.
 */
using UnityEngine;
using GuiLib;
using StateMachineDataLib;
using InterfacesLib;
using CategoryTheoryLib;
using DataBaseLib;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class PuzzleTileRender : IPuzzleTileRender
    {
        public enum MaterialType
        {
            Unlit,
            Alpha,
            Blue,
            None,
        }

        public enum PrefabType
        {
            Simple,
            Mirror,
        }

        /// <summary>
        /// Value1 and Value2 appear in the object name as Tile_{Value1}_{Value2}.
        /// </summary>
        public Index2<RightCoord> RightCoord;

        /// <summary>
        /// The steps run in order: create and parent the object, run Init, set up the material,
        /// then reset the scale to 1.
        /// </summary>
        private PuzzleTileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, string prefab, MaterialType materialType, AssetBundleManager assetBundleManager)
        {
            RightCoord = rightCoord;
            
            GameObject = RenderHelper.CreateGameObject(prefab);
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.name = $"Tile_{RightCoord.Value1}_{RightCoord.Value2}";

            // Virtual call inside the constructor. An override runs before the derived constructor
            // body.
            Init();

            // None leaves the prefab's material untouched. Blue gets its material but no
            // background texture. Unlit and Alpha also load the level's background texture from
            // the asset bundle.
            if (materialType != MaterialType.None)
            {
                SetMaterial(RenderHelper.LoadMaterial(GetMaterialName(materialType)));
                if (materialType != MaterialType.Blue)
                {
                    SetMaterialTexture(assetBundleManager.Load<Texture>(AssetBundleManager.AssetType.BackgroundsAssets, PuzzleHelper.GetPuzzleBackgroundTextureName(levelIndex)));
                }
            }
            SetCurrentScale(RenderHelper.FloatToScale(1.0f));
        }
        /// <summary>
        /// Public entry point that turns the prefab enum into a resource path for the private
        /// constructor.
        /// </summary>
        public PuzzleTileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, PrefabType pefabType, MaterialType materialType, AssetBundleManager assetBundleManager) : this(puzzleGameObject, rightCoord, levelIndex, GetPrefabName(pefabType), materialType, assetBundleManager)
        {
        }

        public GameObject GameObject { get; private set; }

        public Vector3 CurrentPosition { get; private set; }

        public Quaternion CurrentRotation { get; private set; }

        public Vector3 CurrentScale { get; private set; }

        protected virtual void Init()
        {
        }

        private static string GetPrefabName(PrefabType prefabType)
        {
            switch (prefabType)
            {
                case PrefabType.Simple:
                    return "Puzzle/PuzzleTilePref";
                case PrefabType.Mirror:
                    return "Puzzle/PuzzleTileMirrorPref";
                default:
                    // Any value outside Simple and Mirror throws.
                    throw new ImpossibleCaseException();
            }
        }


        private static string GetMaterialName(MaterialType materialType)
        {
            switch (materialType)
            {
                case MaterialType.Unlit:
                    return "Puzzle/PuzzleTileUnlitMat";
                case MaterialType.Alpha:
                    return "Puzzle/PuzzleTileAlphaMat";
                case MaterialType.Blue:
                    return "Puzzle/PuzzleTileBlueMat";
                default:
                    // None reaches this throw, which is why the constructor checks for None before
                    // calling.
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Each setter updates the cached Current value along with the local transform. Changing
        /// the transform directly would leave the cache stale.
        /// </summary>
        public void SetCurrentScale(Vector3 scale)
        {
            CurrentScale = scale;
            GameObject.transform.localScale = scale;
        }

        public void SetCurrentPosition(Vector3 position)
        {
            CurrentPosition = position;
            GameObject.transform.localPosition = position;
        }

        public void SetCurrentRotation(Quaternion rotation)
        {
            CurrentRotation = rotation;
            GameObject.transform.localRotation = rotation;
        }

        public void SetColliderEnabled(bool enabled)
        {
            Collider collider = GameObject.GetComponent<Collider>();
            collider.enabled = enabled;
        }

        public virtual void SetMaterialScale(Vector2 scale, Vector2 offset)
        {
            // Renderer.material gives this renderer its own material instance, so the scale and
            // offset affect this tile only.
            var material = GameObject.GetComponent<MeshRenderer>().material;
            material.SetTextureScale("_MainTex", scale);
            material.SetTextureOffset("_MainTex", offset);
        }

        public virtual void SetMaterialTexture(Texture texture)
        {
            GameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
        }

        public virtual void SetMaterial(Material material)
        {
            GameObject.GetComponent<Renderer>().material = material;
        }
    }
}

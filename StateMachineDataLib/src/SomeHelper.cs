/*
 * Reads image bytes through an IResourceLoader, decodes them into a texture and wraps the texture
 * in a sprite. LoadImage resizes the 1x1 starting texture to the decoded image, so the sprite
 * rectangle built afterwards covers the whole image.
 */
using CategoryTheoryLib;
using DataBaseLib;
using UtilsLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public static class SomeHelper
    {
        public static Sprite LoadSpriteFromFile(this IResourceLoader resourceLoader, string path)
        {
            var texture = LoadTextreFromFile(resourceLoader, path);
            // The pivot is at the center, at 100 pixels per world unit.
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
                new Vector2(0.5f, 0.5f), 100.0f);
            return sprite;
        }

        public static Texture2D LoadTextreFromFile(IResourceLoader resourceLoader, string path)
        {
            var fileData = resourceLoader.ReadAllBytes(path);
            var texture = new Texture2D(1, 1, TextureFormat.RGBA32 , false);
            texture.LoadImage(fileData);
            return texture;
        }
    }
}

/*
 * Static Unity helpers for GUI code. They cover scene lookup by name or by slash-separated path,
 * child lookup, destruction, color construction, component-wise interpolation, and loading
 * prefabs, fonts, textures, sprites, materials and audio clips from Resources. Find, GetRoot,
 * GetChild and GetComponentRelyable throw when nothing matches, while GetChildNullable returns
 * null. The Load methods log an error and return null, so callers must handle a missing asset.
 * FindByPath combines a scene-wide Find with walks through direct children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UtilsLib;

namespace GuiLib
{
    public static class RenderHelper
    {

        /// <summary>
        /// WindowPanelGui passes this to MoveableBool.SetSpeed for its visibility value.
        /// </summary>
        public const float WindowShowSpeed = 3f;
        public const float PanelMoveSpeed = 1f;

        public static GameObject FindByPath(string name)
        {
            // For example, "Canvas/Panel/Ok" runs a scene-wide Find("Canvas"); after that, "Panel"
            // must be a direct child of Canvas and "Ok" a direct child of Panel.
            string[] parts = name.Split('/');
            GameObject result = null;
            foreach (string part in parts)
            {
                // result is null only before the first segment, because Find and GetChild throw
                // instead of returning null.
                if (result == null)
                {
                    result = Find(part);
                }
                else
                {
                    result = result.GetChild(part);
                }
            }

            return result;
        }

        public static GameObject Find(string name)
        {
            // GameObject.Find skips inactive objects, so an inactive target also ends in the
            // exception below.
            GameObject gameObject = GameObject.Find(name);
            if (gameObject == null)
            {
                throw new Exception(string.Format("Can not find GameObject '{0}'", name));
            }
            return gameObject;
        }

        public static GameObject GetRoot(string name)
        {
            // Searches only the active scene's root objects, and the first one whose name matches
            // exactly wins.
            Scene activeScene = SceneManager.GetActiveScene();
            GameObject[] rootGameObjects = activeScene.GetRootGameObjects();

            foreach (GameObject rootGameObject in rootGameObjects)
            {
                Debug.Log(rootGameObject.name);
                if (rootGameObject.name == name)
                {
                    return rootGameObject;
                }
            }

            throw new Exception(string.Format("Can not find GameObject '{0}' into Root", name));
        }

        public static GameObject GetChild(this GameObject go, string name)
        {
            // Throwing counterpart of GetChildNullable; the message names both the child and the
            // parent.
            GameObject child = GetChildNullable(go, name);
            if (child == null)
            {
                throw new Exception(string.Format("Can not find GameObject '{0}' into GameObject '{1}'", name, go.name));
            }
            return child;
        }

        public static GameObject GetChildNullable(this GameObject go, string name)
        {
            // Checks only direct children in sibling order, so the first child with that name is
            // returned and grandchildren are never found.
            foreach (int i in Enumerable.Range(0, go.transform.childCount))
            {
                Transform child = go.transform.GetChild(i);
                if (child.name == name)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        public static void DestroyGameObject(GameObject go)
        {
            // Object.Destroy defers the actual destruction until after the current Update loop, so
            // the object can still be reached this frame.
            UnityEngine.Object.Destroy(go);
        }

        public static void DestroyAndClear<T>(this List<T> list)
            where T : IGameObjectGui
        {
            // Destroys each element's GameObject and then empties the list, so the list holds no
            // wrappers of destroyed objects.
            foreach (T gui in list)
            {
                DestroyGameObject(gui.GameObject);
            }
            list.Clear();
        }

        public static Color WhiteColor(float alpha)
        {
            return new Color(1f, 1f, 1f, alpha);
        }

        public static Color Color(int r, int g, int b, int a)
        {
            // Converts 0–255 channel values to Unity's 0–1 floats; for example, (255, 128, 0, 255)
            // gives about (1, 0.502, 0, 1). Values outside 0–255 are not clamped here.
            return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a / 255);
        }

        public static GameObject CreateEmptyGameObject(string name)
        {
            return new GameObject(name);
        }

        public static GameObject CreateGameObject(string prefab)
        {
            try
            {
                // If the prefab is missing, LoadGameObject has already logged and returned null,
                // and Instantiate then throws on the null object; the catch logs the prefab path
                // and the exception before rethrowing.
                return UnityEngine.Object.Instantiate(LoadGameObject(prefab));
            }
            catch (Exception ex)
            {
                Debug.LogError("Try to instantiate prefab: " + prefab);
                Debug.LogError(ex);
                throw ex;
            }
            
        }

        public static GameObject LoadGameObject(string name)
        {
            // Resources.Load takes a path relative to a Resources folder, without a file
            // extension.
            GameObject gameObject = Resources.Load<GameObject>(name);
            if (gameObject == null)
            {
                Debug.LogError(string.Format("Unable to load gameObject '{0}'", name));
            }
            return gameObject;
        }

        public static Vector3 FloatToScale(this float value)
        {
            // Builds a uniform scale vector; for example, 2f gives (2, 2, 2).
            return new Vector3(value, value, value);
        }

        public static Vector2 Interpolate(float progress, Vector2 position1, Vector2 position2)
        {
            // Each component is interpolated independently through UtilsLib.Helper.Interpolate
            // with the same progress value.
            return new Vector2(
                UtilsLib.Helper.Interpolate(progress, position1.x, position2.x),
                UtilsLib.Helper.Interpolate(progress, position1.y, position2.y)
            );
        }

        public static Vector3 Interpolate(float progress, Vector3 position1, Vector3 position2)
        {
            return new Vector3(
                UtilsLib.Helper.Interpolate(progress, position1.x, position2.x),
                UtilsLib.Helper.Interpolate(progress, position1.y, position2.y),
                UtilsLib.Helper.Interpolate(progress, position1.z, position2.z)
            );
        }

        public static Color Interpolate(float progress, Color color1, Color color2)
        {
            // Alpha is interpolated along with the color channels.
            return new Color(
                UtilsLib.Helper.Interpolate(progress, color1.r, color2.r),
                UtilsLib.Helper.Interpolate(progress, color1.g, color2.g),
                UtilsLib.Helper.Interpolate(progress, color1.b, color2.b),
                UtilsLib.Helper.Interpolate(progress, color1.a, color2.a)
            );
        }

        public static Font LoadFont(string name)
        {
            // Follows the same log-and-return-null pattern as the other Load methods here.
            Font font = Resources.Load<Font>(name);
            if (font == null)
            {
                Debug.LogError(string.Format("Unable to load Font {0}", name.Envelope()));
            }
            return font;
        }

        public static Texture2D LoadTexture(string name)
        {
            Texture2D texture2D = Resources.Load<Texture2D>(name);
            if (texture2D == null)
            {
                Debug.LogError(string.Format("Unable to load Texture2D {0}", name.Envelope()));
            }
            return texture2D;
        }

        public static Sprite LoadSprite(string name)
        {
            Sprite sprite = Resources.Load<Sprite>(name);
            if (sprite == null)
            {
                Debug.LogError(string.Format("Unable to load sprite {0}", name.Envelope()));
            }
            return sprite;
        }

        public static Material LoadMaterial(string name)
        {
            Material material = Resources.Load<Material>(name);
            if (material == null)
            {
                Debug.LogError(string.Format("Unable to load material '{0}'", name));
            }
            return material;
        }

        public static void DrawOnTop(this GameObject gameObject)
        {
            // 10000 is larger than any expected sibling count, so the object becomes the last
            // sibling; in a UI canvas, later siblings draw over earlier ones.
            gameObject.transform.SetSiblingIndex(10000);
        }

        public static AudioClip LoadAucioClip(string name)
        {
            // Follows the same log-and-return-null pattern as the other Load methods here.
            AudioClip audioClip = Resources.Load<AudioClip>(name);
            if (audioClip == null)
            {
                Debug.LogError(string.Format("Unable to load audioClip '{0}'", name));
            }
            return audioClip;
        }

        public static T GetComponentRelyable<T>(this GameObject gameObject)
        {
            T result = gameObject.GetComponent<T>();
            // T is unconstrained and may be an interface, so the null check uses ReferenceEquals;
            // if the component is absent, the exception names both the component type and the
            // object.
            if (ReferenceEquals(result, null))
            {
                throw new Exception(string.Format("There is no component '{0}' on gameObject '{1}'", typeof(T).Name, gameObject.name));
            }

            return result;
        }

        public static Vector4 ToVector4(this Vector3 vector)
        {
            // Sets w to 1, the homogeneous coordinate for a point, so a 4x4 matrix transform of
            // the result applies translation.
            return new Vector4(vector.x, vector.y, vector.z, 1f);
        }
    }
}

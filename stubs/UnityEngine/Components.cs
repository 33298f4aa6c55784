// Stand-in for Unity's renderer, material, animation, audio, camera, canvas and physics parts (Unity is the host and is not rebuilt): nothing is drawn, played or simulated; each holds what is set on it.
using System.Collections.Generic;
using System.IO.Hashing;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public Vector2 size { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TrailRenderer : Renderer
    {
    }

    // Shader properties set by name or by id, kept per material.
    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Texture mainTexture
        {
            get => properties.TryGetValue("_MainTex", out object texture) ? (Texture)texture : null;
            set => properties["_MainTex"] = value;
        }

        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public void SetTextureScale(string name, Vector2 value) => properties[name + "_ST.scale"] = value;
        public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST.offset"] = value;
        public void SetFloat(int nameID, float value) => properties["#" + nameID] = value;
    }

    public static class Shader
    {
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    // Without a controller there are no states: parameters set are kept, and no state is ever current.
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

        public static int StringToHash(string name) => (int)Crc32.HashToUInt32(Encoding.UTF8.GetBytes(name));

        public void SetTrigger(int id) => parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetBool(int id, bool value) => parameters[id] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name) => false;
    }

    // Nothing is heard: Play marks the source playing until Stop; its time does not move.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play()
        {
            isPlaying = true;
            time = 0;
        }

        public void Stop() => isPlaying = false;
    }

    // An orthographic camera looking along its forward axis at the whole screen; it renders nothing.
    public class Camera : Behaviour
    {
        // Tags are not kept here, so the main camera is the first camera of an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in SceneManager.AllActiveGameObjects())
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5;
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public void Render() { }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var offset = new Vector3(
                (position.x / pixelWidth * 2 - 1) * orthographicSize * aspect,
                (position.y / pixelHeight * 2 - 1) * orthographicSize,
                0);
            return new Ray { origin = transform.position + transform.rotation * offset };
        }

        // Screen pixels in x and y, distance in front of the camera in z.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (orthographicSize * aspect) + 1) / 2 * pixelWidth,
                (local.y / orthographicSize + 1) / 2 * pixelHeight,
                local.z);
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }

        public static RenderTexture active { get; set; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    // There is no physics world here: rays hit nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}

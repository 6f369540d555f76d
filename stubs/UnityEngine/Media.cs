// Stand-in for the Unity engine: camera, animator, sound and sprites; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // A fixed 800x600 screen centred on the camera, orthographicSize being half its height.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / 600;
            var c = transform.position;
            return new Vector3(c.x + (p.x - 400) * unit, c.y + (p.y - 300) * unit, c.z + p.z);
        }
    }

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// Writes a line instead of playing and needs clip to be set, where Unity plays nothing
        /// when clip is null.
        /// </summary>
        public void Play() => Console.WriteLine($"sound {clip.name} on {gameObject.name}");
    }

    public class Material
    {
        public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
}

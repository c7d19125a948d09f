// Stand-in for the Unity engine: physics bodies, colliders, sound and the drawing types, which draw
// and play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The frame loop moves the object by its velocity; nothing else acts on it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    /// <summary>
    /// Only None here; Unity's enum also has the freeze flags.
    /// </summary>
    public enum RigidbodyConstraints { None }

    /// <summary>A box of the given size around the object's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Compares boxes that are neither rotated nor scaled, whereas Unity's BoxCollider turns
        /// and scales its box with the transform.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return System.Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && System.Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && System.Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public class AudioClip : Object { }

    /// <summary>Play records the clip in Engine.played.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        float level = 1;
        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        public void Play() => Engine.played.Add(clip);
    }

    public class AudioLowPassFilter : Component
    {
        public float cutoffFrequency = 5000;
    }

    public class Sprite : Object { }
    public class RenderTexture : Object { }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int id, float value) => floats[id] = value;
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing, where Unity copies src into dst through the material's shader.
        /// </summary>
        public static void Blit(RenderTexture src, RenderTexture dst, Material mat = null) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }
}

namespace TMPro
{
    using UnityEngine;

    /// <summary>Each character shown gets a box of CHAR_WIDTH by CHAR_HEIGHT, side by side; rich-text tags are not characters.</summary>
    public class TextMeshProUGUI : Component
    {
        const float CHAR_WIDTH = 20, CHAR_HEIGHT = 40;
        string shown = "";
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text
        {
            get => shown;
            set
            {
                shown = value;
                string chars = System.Text.RegularExpressions.Regex.Replace(value, "<[^>]*>", "");
                textInfo.characterInfo = new TMP_CharacterInfo[chars.Length];
                for (int i = 0; i < chars.Length; i++)
                {
                    textInfo.characterInfo[i].bottomLeft = new Vector3(i * CHAR_WIDTH, 0, 0);
                    textInfo.characterInfo[i].topRight = new Vector3((i + 1) * CHAR_WIDTH, CHAR_HEIGHT, 0);
                }
            }
        }
    }

    public class TMP_TextInfo
    {
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
    }

    public struct TMP_CharacterInfo
    {
        public Vector3 bottomLeft, topRight;
    }

    public static class TextExtensions
    {
        public static string ArrayToString(this char[] chars) => new string(chars);
    }
}

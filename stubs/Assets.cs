// Stand-in for Unity's assets and media components (UnityEngine): text, textures, materials, audio, animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new();
        readonly Dictionary<string, Color> colors = new();
        public Material(string name) { this.name = name; }
        internal Material(Material m) : this(m.name + "(Clone)")
        {
            floats = new(m.floats);
            colors = new(m.colors);
        }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var v) ? v : Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, spatialBlend;
        static void Sound(AudioClip c) { if (c != null) Console.WriteLine("sound: " + c.name); }
        /// <summary>
        /// Nothing is played: a clip's name is only written to the console, and Stop does nothing
        /// at all.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { if (volume > 0) Sound(clip); } // a source at volume 0 is silent
        public void Play() { if (volume > 0) Sound(clip); }
        public void Stop() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Sound(clip);
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        float since = Engine.time;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => since = Engine.time;
        /// <summary>
        /// Here normalizedTime is the seconds since the last SetTrigger of any name, not the
        /// progress of a real clip as in Unity. layerIndex is ignored.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new() { normalizedTime = enabled ? (Engine.time - since) / 1f : 0 }; // a disabled Animator doesn't play
    }
}

// Stand-in for the Unity engine (UnityEngine): sound, pictures and other plain assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// played is not part of Unity's AudioSource: Play and PlayDelayed set it to the clip
        /// current at the call, and Stop leaves it as it is.
        /// </summary>
        public AudioClip clip, played;
        public float volume = 1;
        public bool mute, loop;
        bool playing;
        double start;

        public bool isPlaying => playing && (loop || Time.rt - start <= (clip is null ? 0 : clip.length));

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            played = clip;
            playing = !(clip is null);
            start = Time.rt + delay;
        }

        public void Stop() => playing = false;
    }

    public class Texture : Object { }

    public class Cubemap : Texture { }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Material() { }
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public class Renderer : Component
    {
        Material mat;
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
    }
}

// Stand-in for Unity's cameras, animation, sound, particles and assets, with only the members the
// game calls. Nothing is drawn or heard: animations and sounds only keep time, and each sound that
// starts is printed. Assets are blank placeholders with a name.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Orthographic: Engine.PixelsPerUnit screen pixels to a world unit, the screen centre on the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>());
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public int GetScreenWidth() => Screen.width;
        public int GetScreenHeight() => Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = transform.right * ((position.x - Screen.width / 2f) / Engine.PixelsPerUnit)
                + transform.up * ((position.y - Screen.height / 2f) / Engine.PixelsPerUnit);
            return new Ray(transform.position + offset, transform.forward);
        }
    }

    public enum WrapMode { Default, Loop }

    /// <summary>Made on first use with a blank clip one second long.</summary>
    public class AnimationState
    {
        public float time;
        public float speed = 1;
        public WrapMode wrapMode;
        public float length => 1;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> mStates = new List<AnimationState>();
        readonly Dictionary<string, AnimationState> mStatesByName = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name makes and keeps a new state, where Unity returns null.
                if (!mStatesByName.TryGetValue(name, out AnimationState state))
                {
                    mStatesByName[name] = state = new AnimationState();
                    mStates.Add(state);
                }
                return state;
            }
        }

        public bool isPlaying => mStates.Exists(s => s.enabled);

        /// <summary>Plays the first state made, alone.</summary>
        public void Play()
        {
            if (mStates.Count > 0) PlayAlone(mStates[0]);
        }

        /// <summary>
        /// fadeLength is ignored: the named state takes over at once, while Unity blends the two
        /// over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => PlayAlone(this[animation]);

        public void Stop()
        {
            foreach (AnimationState state in mStates)
            {
                state.enabled = false;
                state.time = 0;
            }
        }

        void PlayAlone(AnimationState played)
        {
            foreach (AnimationState state in mStates) state.enabled = state == played;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState state in mStates)
            {
                if (!state.enabled || (state.time += deltaTime * state.speed) < state.length) continue;
                if (state.wrapMode == WrapMode.Loop) state.time %= state.length;
                else
                {
                    state.enabled = false;
                    state.time = 0;
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        float mPlayedTime = -1;

        public bool isPlaying => mPlayedTime >= 0;

        public void Play()
        {
            if (clip == null) return;
            mPlayedTime = 0;
            Engine.Log("sound " + clip.name);
        }

        public void Stop() => mPlayedTime = -1;
        public void PlayOneShot(AudioClip clip) => Engine.Log("sound " + clip.name);

        internal void Advance(float deltaTime)
        {
            // Play time grows by deltaTime whatever the pitch, whereas in Unity a higher pitch
            // ends the clip sooner.
            if (isPlaying && !loop && (clip == null || (mPlayedTime += deltaTime) >= clip.length)) Stop();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] mMaterials = new Material[0];

        /// <summary>A fresh copy each time, as in Unity.</summary>
        public Material[] materials { get => (Material[])mMaterials.Clone(); set => mMaterials = (Material[])value.Clone(); }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped; Unity's texture keeps them as its size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class GUISkin : Object { }
}

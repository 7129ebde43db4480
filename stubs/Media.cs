// A stand-in for the Unity engine, not the engine itself: in place of the screen and speakers, the
// animators, sounds, particles, trails, video and labels print what a player would see or hear.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The parameters set so far, for the host to show.</summary>
        public readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying)
            {
                isPlaying = true;
                Engine.Print(gameObject.name + " plays");
            }
        }

        public void Stop()
        {
            if (isPlaying)
            {
                isPlaying = false;
                Engine.Print(gameObject.name + " stops");
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Engine.Print(string.Format(CultureInfo.InvariantCulture, "{0} plays {1} once at {2}", gameObject.name, clip.name, volumeScale));
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Engine.Print(gameObject.name + " particles burst");
        }
    }

    public class TrailRenderer : Component
    {
        bool trail;

        public bool emitting
        {
            get { return trail; }
            set
            {
                if (trail != value)
                {
                    trail = value;
                    Engine.Print(gameObject.name + " trail " + (value ? "on" : "off"));
                }
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url;

        public void Play()
        {
            Engine.Print("video plays " + url);
        }
    }
}

namespace TMPro
{
    /// <summary>A label: the screen shows its text as it stands at the end of each frame.</summary>
    public class TextMeshProUGUI : Component
    {
        internal string shown;
        public string text;
    }
}

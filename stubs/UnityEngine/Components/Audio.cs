// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener (playback state and
// volumes held and timed by the clip's length; no sound is made), and TextAsset (text and bytes held).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float lengthValue;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; lengthValue = length; }
        public float length { get { return lengthValue; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        AudioClip clipValue;
        float volumeValue = 1f;
        bool playing, paused;
        float startedAt, pausedAfter;

        public bool loop;
        public bool mute;
        public float pitch = 1f;
        public bool playOnAwake = true;

        public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }

        float Elapsed { get { return paused ? pausedAfter : Time.realtimeSinceStartup - startedAt; } }
        float Duration { get { return clipValue == null ? 0f : clipValue.length / Mathf.Max(0.01f, Mathf.Abs(pitch)); } }

        /// <summary>Seconds into the clip.</summary>
        public float time { get { return isPlaying || paused ? Elapsed % Mathf.Max(Duration, 1e-6f) * Mathf.Abs(pitch) : 0f; } }

        /// <summary>True from Play until Stop, or until a clip that does not loop has run its length.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clipValue == null) return false;
                return loop || Elapsed < Duration;
            }
        }

        public void Play()
        {
            if (clipValue == null) return;
            playing = true; paused = false;
            startedAt = Time.realtimeSinceStartup;
        }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (isPlaying) { pausedAfter = Elapsed; paused = true; } }
        public void UnPause() { if (paused) { paused = false; startedAt = Time.realtimeSinceStartup - pausedAfter; } }
        /// <summary>Plays the clip once over whatever the source plays.</summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        void OnEnable() { if (playOnAwake && clipValue != null) Play(); }
        void OnDisable() { Stop(); }

        /// <summary>Plays the clip at a point on a new "One shot audio" object that is destroyed
        /// when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        readonly string textValue;
        public TextAsset() : this("") { }
        public TextAsset(string text) { textValue = text ?? ""; data = System.Text.Encoding.UTF8.GetBytes(textValue); }
        /// <summary>An asset read from a file: bytes as they are, text decoded as UTF-8.</summary>
        public TextAsset(byte[] bytes)
        {
            data = bytes ?? new byte[0];
            textValue = new System.IO.StreamReader(new System.IO.MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd();
        }
        public string text { get { return textValue; } }
        public byte[] bytes { get { return (byte[])data.Clone(); } }
        public override string ToString() { return textValue; }
    }
}

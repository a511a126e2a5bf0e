// Stand-in for Unity's assets and audio (Resources, TextAsset, Texture2D, Sprite, AudioClip,
// AudioSource, Microphone): files are read from the Resources folder beside the build output;
// the speaker prints the clip it plays; the microphone is one device that records silence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is dropped and not kept on the sprite, whereas Unity's Sprite.Create stores
        /// it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        internal float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        // Reads from offsetSamples on, wrapping round the end of the clip as Unity does.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++)
                data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            for (int i = 0; i < data.Length; i++)
                this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        private double startedAt;
        private double playedBefore;
        private bool playing;

        public AudioClip clip { get; set; }

        public bool isPlaying => playing && clip != null && Position() < clip.length;

        private double Position() => playedBefore + (Host.realTime - startedAt);

        // Play after Pause resumes; otherwise it starts from the beginning.
        public void Play()
        {
            if (clip == null) return;
            bool resume = !playing && playedBefore > 0 && playedBefore < clip.length;
            if (!resume) playedBefore = 0;
            startedAt = Host.realTime;
            playing = true;
            Host.Write("audio: " + clip.name);
        }

        public void Pause()
        {
            if (!playing) return;
            playedBefore = Position();
            playing = false;
        }

        public void Stop()
        {
            playing = false;
            playedBefore = 0;
        }

        /// <summary>
        /// Only prints the clip's name and ignores the position, whereas Unity creates a temporary
        /// object with an AudioSource at that point, plays the clip and then removes it.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null) Host.Write("audio: " + clip.name);
        }
    }

    // One device; a recording is a silent clip of the asked length and rate. Without loop it
    // stops once the clip is full.
    public static class Microphone
    {
        private static bool recording;
        private static double endsAt;
        /// <summary>
        /// Always one fixed name, even on a machine with no input device, whereas Unity lists the
        /// actual microphones.
        /// </summary>
        public static string[] devices => new[] { "Microfono" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            // The device name is ignored and the returned clip stays silent, whereas Unity fills
            // it with what the named device hears.
            recording = true;
            endsAt = loop ? double.MaxValue : Host.realTime + lengthSec;
            return AudioClip.Create("Microfono", lengthSec * frequency, 1, frequency, false);
        }

        public static bool IsRecording(string deviceName) => recording && Host.realTime < endsAt;
        public static void End(string deviceName) => recording = false;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string basePath = Path.Combine(Root, path);
            foreach (string ext in Extensions(type))
                if (File.Exists(basePath + ext)) return Read(basePath + ext);
            return null;
        }

        // The folder's assets of that type, sorted by name.
        public static Object[] LoadAll(string path, Type type)
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder)) return new Object[0];
            string[] exts = Extensions(type);
            return Directory.GetFiles(folder)
                .Where(f => exts.Contains(Path.GetExtension(f)))
                .OrderBy(f => Path.GetFileNameWithoutExtension(f), StringComparer.Ordinal)
                .Select(Read).ToArray();
        }

        private static string[] Extensions(Type type)
        {
            if (type == typeof(TextAsset)) return new[] { ".json", ".txt" };
            if (typeof(Texture).IsAssignableFrom(type)) return new[] { ".png" };
            if (type == typeof(AudioClip)) return new[] { ".wav" };
            return new[] { ".json", ".txt", ".png", ".wav" };
        }

        private static Object Read(string file)
        {
            if (cache.TryGetValue(file, out Object cached)) return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            byte[] bytes = File.ReadAllBytes(file);
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".png":
                    // Only width and height are taken from the PNG header and no pixels are
                    // decoded, whereas Unity's imported texture holds the image.
                    asset = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
                    break;
                case ".wav":
                    asset = ReadWav(bytes);
                    break;
                default:
                    asset = new TextAsset { text = Encoding.UTF8.GetString(bytes) };
                    break;
            }
            asset.name = name;
            cache[file] = asset;
            return asset;
        }

        private static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        // 16-bit PCM: walks the RIFF chunks to "fmt " and "data".
        private static AudioClip ReadWav(byte[] b)
        {
            // The format code and bit depth in "fmt " are never checked, so every data chunk is
            // read as 16-bit samples, whereas Unity's importer also decodes other WAV encodings.
            int channels = 1, rate = 44100, pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(b, pos + 10);
                    rate = BitConverter.ToInt32(b, pos + 12);
                }
                else if (id == "data")
                {
                    int count = Math.Min(size, b.Length - pos - 8) / 2;
                    AudioClip clip = AudioClip.Create("", count / channels, channels, rate, false);
                    for (int i = 0; i < count; i++)
                        clip.data[i] = BitConverter.ToInt16(b, pos + 8 + i * 2) / 32768f;
                    return clip;
                }
                pos += 8 + size + (size & 1);
            }
            return AudioClip.Create("", 0, channels, rate, false);
        }
    }
}

// Stand-in for the Unity engine's media, input and GUI: nothing is drawn or heard; each part keeps
// what it is given so that a host can read it. The microphone is a WAV file named by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
    public class AudioClip : Object {
        internal float[] samples = new float[0];
        public AudioClip(string name) { this.name = name; }
        /// <summary>Reads from the offset on, wrapping round the clip.</summary>
        public bool GetData(float[] data, int offsetSamples) {
            for (int i = 0; i < data.Length; i++) data[i] = samples.Length == 0 ? 0 : samples[(offsetSamples + i) % samples.Length];
            return true;
        }
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot;
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastOneShot = clip; }
    }

    /// <summary>Each device is the path of a 16-bit mono WAV file, played on repeat from Start.</summary>
    public static class Microphone {
        public static string[] devices = new string[0];
        static string recording;
        static float startTime;
        static int frequency, length;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) {
            (recording, startTime, Microphone.frequency, length) = (deviceName, Time.time, frequency, lengthSec * frequency);
            return new AudioClip(deviceName) { samples = ReadWav(deviceName) };
        }

        /// <summary>The samples recorded since Start, or 0 for a device not recording; null, the system default, is none of the files.</summary>
        public static int GetPosition(string deviceName) => deviceName != recording ? 0 : (int)((Time.time - startTime) * frequency) % length;

        static float[] ReadWav(string path) {
            var bytes = File.ReadAllBytes(path);
            for (int i = 12; i + 8 <= bytes.Length; i += 8 + BitConverter.ToInt32(bytes, i + 4)) {
                if (Encoding.ASCII.GetString(bytes, i, 4) != "data") continue;
                var samples = new float[Math.Min(BitConverter.ToInt32(bytes, i + 4), bytes.Length - i - 8) / 2];
                for (int k = 0; k < samples.Length; k++) samples[k] = BitConverter.ToInt16(bytes, i + 8 + 2 * k) / 32768f;
                return samples;
            }
            throw new InvalidDataException(path + " has no data chunk");
        }
    }

    public class ParticleSystem : Component {
        public struct Particle { public Vector3 position; }
        readonly List<Particle> particles = new List<Particle>();
        public float emissionRate, startSpeed;
        public bool isPlaying { get; private set; }
        public int particleCount => particles.Count;
        public void Play() { isPlaying = true; }
        public void Emit(int count) { particles.AddRange(Enumerable.Repeat(new Particle { position = transform.position }, count)); }
        public int GetParticles(Particle[] buffer) {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size) {
            particles.Clear();
            particles.AddRange(buffer.Take(size));
        }
    }

    public class Light : Component {
        public float intensity = 1;
    }

    /// <summary>Keeps the parameters it is given; a trigger is kept as true.</summary>
    public class Animator : Component {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
    }

    /// <summary>A perspective camera looking along its forward axis.</summary>
    public class Camera : Component {
        public float fieldOfView = 60;
        public int pixelWidth = 1280, pixelHeight = 720;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            float h = position.z * (float)Math.Tan(fieldOfView * Math.PI / 360), w = h * pixelWidth / pixelHeight;
            return transform.position + transform.rotation *
                new Vector3((position.x / pixelWidth * 2 - 1) * w, (position.y / pixelHeight * 2 - 1) * h, position.z);
        }
        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
    }

    public enum KeyCode { Space, Keypad5, Joystick1Button0 }

    /// <summary>The host presses keys for the next frame, holds axes and places the mouse.</summary>
    public static class Input {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static void PressKey(KeyCode key) { down.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() {
            down.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Keeps the labels drawn in this frame's OnGUI.</summary>
    public static class GUI {
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text) { labels.Add(text); }
    }

    public static class Application {
        /// <summary>Set by Quit; the host ends its frames.</summary>
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }
}

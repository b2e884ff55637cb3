using System.IO;
using System.Linq;
using System.Text;
using Tobii.EyeTracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes frame by frame, as the engine would.</summary>
public static class Play {
    /// <summary>A recording whose samples alternate ±amplitude, so the loudness is amplitude * 100, after the given silent samples.</summary>
    public static string Recording(float amplitude, int silence = 0) {
        var path = Path.Combine(Path.GetTempPath(), $"breath-test-{amplitude}-{silence}.wav");
        var samples = Enumerable.Range(0, 8200).Select(i => (short)(i < silence ? 0 : (i % 2 * 2 - 1) * amplitude * 32767)).ToArray();
        using var wav = new BinaryWriter(File.Create(path));
        wav.Write(Encoding.ASCII.GetBytes("RIFF"));
        wav.Write(36 + samples.Length * 2);
        wav.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        foreach (int field in new[] { 16, 1 << 16 | 1, 4100, 8200, 16 << 16 | 2 }) wav.Write(field);
        wav.Write(Encoding.ASCII.GetBytes("data"));
        wav.Write(samples.Length * 2);
        foreach (var sample in samples) wav.Write(sample);
        return path;
    }

    /// <summary>Starts the program in the given scene, breathing at the given loudness after the silent samples.</summary>
    public static void Scene(int buildIndex, float loudness = 0, int silence = 0) {
        World.Start(Recording(loudness / 100, silence));
        SceneManager.LoadScene(buildIndex);
        Frames(1);
    }

    public static void Frames(int count) {
        for (int i = 0; i < count; i++) Engine.RunFrame(1 / 60f);
    }

    public static GameObject Object(string name) => World.objects[name];
    public static Vector3 Position(string name) => Object(name).transform.position;
    public static PlayerManager Player => World.Get<PlayerManager>("Player");

    /// <summary>The pixel whose ray, offset as the pointer offsets it, meets a point on the level's plane.</summary>
    public static Vector2 Pixel(float x, float y) {
        var camera = Position("Camera");
        return new Vector2(640 * (1 + (x - camera.x + 5) / 20.528f), 360 * (1 + (y - camera.y - 3) / 11.547f));
    }

    public static void GazeAt(float x, float y) { EyeTracking.SetGaze(Pixel(x, y)); }

    public static void Press(KeyCode key, int frames = 1) {
        Input.PressKey(key);
        Frames(frames);
    }

    public static void Hold(string axis, float value, int frames) {
        Input.SetAxis(axis, value);
        Frames(frames);
        Input.SetAxis(axis, 0);
    }
}

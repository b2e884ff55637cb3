/*
 * Runs the game without a window, one typed line at a time. It checks for a single existing WAV
 * path, builds the world with that file as the microphone and runs one frame so the menu is up.
 * Each stdin line may start with a frame count; its other tokens become key presses, axes, gaze,
 * mouse or button clicks. Those frames then run and one state line is printed. Axes set on a line
 * stay held only for that line's frames. The loop ends at end of input or once the game asks to
 * quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tobii.EyeTracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. Reads a line of typed input per step, runs its frames and
/// prints one line of state.
/// </summary>
public static class Program {
    const float FrameTime = 1 / 60f;

    public static int Main(string[] args) {
        if (args.Length != 1 || !System.IO.File.Exists(args[0])) {
            Console.Error.WriteLine("usage: dotnet run --project example -- breath.wav < frames.txt (a 16-bit mono WAV file)");
            return 2;
        }
        // Sets the invariant culture so that the float.TryParse calls below and the formatted
        // numbers in the state line use '.' as the decimal point, whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        World.Start(args[0]);
        // This first frame is counted, so the counter starts at 1 and always equals the number of
        // frames run so far.
        Engine.RunFrame(FrameTime);
        int frame = 1;
        var held = new List<string>();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            // Releases the axes set by the previous line. For example, "30 Horizontal=1" holds the
            // axis for 30 frames, and the next line lets it go unless it sets it again.
            held.ForEach(axis => Input.SetAxis(axis, 0));
            held.Clear();
            var tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int frames = 1;
            // Only a leading integer counts as a frame count. For "10 Space Horizontal=-1", frames
            // is 10, and Space and Horizontal=-1 are applied before those 10 frames run.
            if (tokens.Count > 0 && int.TryParse(tokens[0], out var count)) {
                frames = count;
                tokens.RemoveAt(0);
            }
            foreach (var token in tokens) Apply(token, held);
            for (int i = 0; i < frames && !Application.quitRequested; i++, frame++) Engine.RunFrame(FrameTime);
            // No state is printed after a quit, so the quit line produces no output.
            if (!Application.quitRequested) Console.WriteLine(State(frame));
        }
        return 0;
    }

    /// <summary>
    /// The tests run in order. A whole token naming a KeyCode wins, then "quit", then
    /// "load=&lt;scene&gt;", and "gaze=lost" comes before the general "gaze=x,y". Any leftover
    /// name=number token is taken as an axis.
    /// </summary>
    static void Apply(string token, List<string> held) {
        var parts = token.Split('=', 2);
        string value = parts.Length > 1 ? parts[1] : null;
        if (Enum.IsDefined(typeof(KeyCode), token)) {
            Input.PressKey(Enum.Parse<KeyCode>(token));
        } else if (token == "quit") {
            Press<QuitApplication>(quit => quit.StopApplication());
        } else if (parts[0] == "load" && value != null) {
            Press<LoadScene>(load => load.Load(value));
        } else if (token == "gaze=lost") {
            // Keeps the current gaze screen point and passes false, so the position stays where it
            // was.
            EyeTracking.SetGaze(EyeTracking.GetGazePoint().Screen, false);
        } else if (parts[0] == "gaze" && TryPoint(value, out var gaze)) {
            EyeTracking.SetGaze(gaze);
        } else if (parts[0] == "mouse" && TryPoint(value, out var mouse)) {
            Input.mousePosition = mouse;
        } else if (value != null && float.TryParse(value, out var axis)) {
            Input.SetAxis(parts[0], axis);
            held.Add(parts[0]);
        } else {
            Console.Error.WriteLine("unknown input: " + token);
        }
    }

    /// <summary>Presses a menu button: the scene must hold one.</summary>
    static void Press<T>(Action<T> click) {
        var button = World.Find<T>();
        if (button == null) Console.Error.WriteLine($"no {typeof(T).Name} button in this scene"); else click(button);
    }

    /// <summary>
    /// Parses "x,y" into a point. For example, "640,360" gives (640,360). A null text gives an
    /// empty array, and anything other than exactly two numbers returns false.
    /// </summary>
    static bool TryPoint(string text, out Vector2 point) {
        var xy = text?.Split(',') ?? new string[0];
        point = default;
        // Parsing straight into point.x and point.y works because Vector2 is a struct with public
        // fields and point is already assigned.
        return xy.Length == 2 && float.TryParse(xy[0], out point.x) && float.TryParse(xy[1], out point.y);
    }

    /// <summary>
    /// Which fields are printed depends on the scene. A scene with a SceneContent (the menu) adds
    /// only its headline, a scene without a "Player" object adds nothing, and a level adds the
    /// player, the objects and every bird.
    /// </summary>
    static string State(int frame) {
        var state = $"frame={frame} scene={SceneManager.GetActiveScene().name} loudness={MicrophonePCMInput.averageLoudness:0.00}";
        var content = World.Find<SceneContent>();
        if (content != null) return state + $" headline=\"{content.Headline}\"";
        var player = World.Get<PlayerManager>("Player");
        if (player == null) return state;
        // The value is boxed; false is used when the animator has not set isGrounded yet.
        var grounded = World.Get<Animator>("PlayerAnimator").parameters.GetValueOrDefault("isGrounded", false);
        state += $" player={player.transform.position} charge={player.GetCharge():0} grounded={grounded}"
            + $" pointer={World.objects["Pointer"].transform.position}"
            + $" selected={(EyePointerBehaviour.selectedInteractable == null ? "none" : EyePointerBehaviour.selectedInteractable.name)}"
            + $" eyeball={World.objects["Eyeball"].transform.position} platform={World.objects["Platform"].transform.position}"
            + $" light={World.Get<Light>("Light").intensity:0.00}";
        var birds = World.Get<EnemyActivator>("Trigger").enemies;
        for (int i = 0; i < birds.Count; i++) {
            // A bird is printed as "falling" once it has a Rigidbody component and as "flying"
            // until then.
            state += $" bird{i + 1}={birds[i].transform.position}/{birds[i].health:0.0}/{(birds[i].GetComponent<Rigidbody>() == null ? "flying" : "falling")}";
        }
        return state + $" doors={World.objects["UpperDoor"].transform.localScale.y:0.00}"
            + $" music={World.Get<AudioSource>("GameManager").volume:0.00} overlay={World.Get<Image>("Overlay").alpha:0.00}"
            + $" camera={World.objects["Camera"].transform.position} blades={World.objects["BladeRotation"].transform.eulerAngles.x:0.0}"
            + $" gazeX=\"{World.Get<Text>("GazeX").text}\" gazeY=\"{World.Get<Text>("GazeY").text}\""
            + $" noGazeIcon={World.objects["NoGazeIcon"].activeSelf}";
    }
}

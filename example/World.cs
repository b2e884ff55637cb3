/*
 * Builds the game objects of each scene and registers each one by name in a dictionary that the
 * example's state line and button lookups read. Start resets the engine, makes the WAV path the
 * only microphone device, hooks scene loads and asks for scene 0. On each load the dictionary is
 * emptied and refilled, with build index 0 giving the menu and any other index the same level.
 * Scripts are wired by assigning their public fields directly, and private serialized fields go
 * through reflection. Object names must be unique, since a later object with the same name
 * replaces the earlier dictionary entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the scenes' part: builds each scene from the game's scripts and wires their fields as
/// the scene files would. Scene 0 is the menu, 1 to 4 the same small level.
/// </summary>
public static class World {
    /// <summary>
    /// A name's position in this array is its build index.
    /// </summary>
    public static readonly string[] Scenes = { "Menu", "Level1", "Level2", "Level3", "Level4" };
    public static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    /// <summary>Starts the engine anew with the recording as the microphone, in the menu.</summary>
    public static void Start(string recording) {
        Engine.Reset();
        Microphone.devices = new[] { recording };
        SceneManager.scenesInBuild = Scenes;
        SceneManager.sceneLoaded += scene => {
            // Only the name lookup is emptied here, before the new scene's objects are made.
            objects.Clear();
            if (scene.buildIndex == 0) BuildMenu(); else BuildLevel();
        };
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Returns null (the default) when no object has that name or the object lacks the component;
    /// State relies on this to tell a level from the menu.
    /// </summary>
    public static T Get<T>(string name) => objects.TryGetValue(name, out var found) ? found.GetComponent<T>() : default;
    /// <summary>
    /// Returns the first matching component among the registered objects, or null; Press reports a
    /// missing button on null.
    /// </summary>
    public static T Find<T>() => objects.Values.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    static void BuildMenu() {
        Make("PlayButton").AddComponent<LoadScene>();
        Make("QuitButton").AddComponent<QuitApplication>();
        var content = Make("Content").AddComponent<SceneContent>();
        content.Headline = "Breathe";
        content.Description = "Move with your breath and your eyes.";
        content.InteractionTip = "Look at a thing and breathe on it.";
    }

    static void BuildLevel() {
        // Box takes a center and a size, so the 60-wide ground centered at x 15 spans x -15 to 45,
        // with its top at y -0.5.
        Box("Ground", 15, -1, 60, 1, 8);
        Box("Obstacle", -6, 0.5f, 1, 2, 8).tag = "Obstacle";
        // These are private fields, so they are set by reflection. initialPosition matches where
        // the platform box is placed, and endPosition lies 4.5 higher.
        var platform = Box("Platform", 5, 1.5f, 3, 0.5f, 8).AddComponent<PlatformBreathe>();
        Set(platform, "initialPosition", new Vector2(5, 1.5f));
        Set(platform, "endPosition", new Vector2(5, 6));
        Set(platform, "maxSpeed", 4f);
        Set(platform, "gravity", 5f);

        var player = Box("Player", 0, 0, 1, 1, 0);
        player.tag = "Player";
        player.AddComponent<PlayerManager>().ChargeObject = Make("ChargeBar");
        player.AddComponent<PlayerCharge>();
        player.AddComponent<AudioSource>();
        // A child of the player; the state line reads its isGrounded parameter.
        Make("PlayerAnimator", 0, 0, player).AddComponent<Animator>();
        var movement = player.AddComponent<PlayerMovement>();
        movement.myParticleSystem = player.AddComponent<ParticleSystem>();
        movement.normalJumpSound = Clips("jump");
        movement.doubleJumpSound = Clips("doubleJump");
        movement.walkSound = Clips("step");
        var gunObject = Make("Gun", 0, 0, player);
        gunObject.AddComponent<AudioSource>();
        var gun = gunObject.AddComponent<GunBehaviour>();
        gun.myPlayer = movement;
        gun.emitter = gunObject.AddComponent<ParticleSystem>();
        gun.shootSound = Clips("shoot");

        // Placed 20 units back on z and tagged MainCamera, so Camera.main finds it by that tag.
        var camera = Make("Camera", 0, 4, null, -20);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraMovement>();
        follow.playerTransform = player.transform;
        follow.zoom = 2;
        // Both objects are registered, since each nested Make call adds its own entry.
        Make("Pointer").AddComponent<EyePointerBehaviour>().myEye = Make("Eyeball").AddComponent<EyeMovement>();

        var lamp = Box("Light", -2, 4, 1, 1, 0);
        lamp.AddComponent<LightBreathe>().myLight = lamp.AddComponent<Light>();

        // A tall trigger box at x 12, ahead of both birds, so the player crosses it before
        // reaching them.
        var trigger = Box("Trigger", 12, 1.5f, 1, 4, 0);
        trigger.GetComponent<Collider>().isTrigger = true;
        var activator = trigger.AddComponent<EnemyActivator>();
        activator.enemies = new List<BirdAI>();
        for (int i = 1; i <= 2; i++) {
            // For i = 1 the bird sits at (16,4) and for i = 2 at (18,5).
            var bird = Box("Bird" + i, 14 + 2 * i, 3 + i, 1, 1, 10);
            activator.enemies.Add(bird.AddComponent<BirdAI>());
            bird.AddComponent<EnemyBreath>();
        }

        var gate = Make("Gate", 28, 0);
        var finish = gate.AddComponent<FinishBreathe>();
        // The coordinates are world positions even though the doors are children of the gate,
        // because Make sets the position before setting the parent.
        finish.upperDoor = Box("UpperDoor", 26, 4.5f, 1, 3, 8, gate);
        finish.lowerDoor = Box("LowerDoor", 26, 1, 1, 3, 8, gate);
        Box("EyeFinish", 28, 3, 1, 2, 0, gate).AddComponent<EyeFinish>();
        Box("PlayerFinish", 28, 0.5f, 1, 1, 10, gate).AddComponent<PlayerFinish>();

        var manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        var game = manager.AddComponent<GameManager>();
        game.overlay = Make("Overlay").AddComponent<Image>();
        game.songs = Clips("song");
        Make("Microphone").AddComponent<MicrophonePCMInput>();

        var machine = Make("WindMachine", -4, 0);
        var wind = machine.AddComponent<EOTS_Animation>();
        wind.BladeRotation = Make("BladeRotation", -4, 0, machine);
        wind.Blades = new[] { Make("Blade1", -4, 0, wind.BladeRotation), Make("Blade2", -4, 0, wind.BladeRotation) };
        wind.myParticleSystem = machine.AddComponent<ParticleSystem>();

        var background = Make("Background");
        // Starts the background with exactly one particle at a fixed position.
        background.AddComponent<ParticleSystem>().SetParticles(
            new[] { new ParticleSystem.Particle { position = new Vector3(3.3f, 7.6f, 10.2f) } }, 1);
        background.AddComponent<SetBackground>();

        var gaze = Make("GazeText").AddComponent<PrintGazePosition>();
        gaze.xCoord = Make("GazeX").AddComponent<Text>();
        gaze.yCoord = Make("GazeY").AddComponent<Text>();
        var noGaze = Make("NoGaze").AddComponent<ShowNoGazeDetection>();
        noGaze.Icon = Make("NoGazeIcon");
        noGaze.Text = Make("NoGazeText");
    }

    /// <summary>
    /// Because the position is set before the parent, and the parent setter keeps the world
    /// position, x, y and z are always world coordinates.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, float z = 0) {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, z);
        made.transform.parent = parent?.transform;
        return objects[name] = made;
    }

    /// <summary>An object with a box collider of the given size.</summary>
    static GameObject Box(string name, float x, float y, float width, float height, int layer, GameObject parent = null) {
        var box = Make(name, x, y, parent);
        // The size goes into the box's own scale with a depth of 1; a parent's scale does not
        // enter into it.
        box.transform.localScale = new Vector3(width, height, 1);
        box.layer = layer;
        box.AddComponent<Collider>();
        return box;
    }

    /// <summary>
    /// Each call gives a one-element array holding a new, empty clip with no samples.
    /// </summary>
    static AudioClip[] Clips(string name) => new[] { new AudioClip(name) };

    /// <summary>Sets a serialized field, public or private, as the scene file does.</summary>
    static void Set(object target, string field, object value) {
        // Only fields declared on the runtime type or public inherited ones are found. An unknown
        // name makes GetField return null, and SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}

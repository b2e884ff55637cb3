/*
 * Runs one scenario for each job of the example game. Each test starts a scene through Play.Scene,
 * which writes a recording of the requested loudness, loads the build index and plays one frame.
 * The test then steers the run with gaze, axes, keys and whole 1/60 s frames, and asserts on
 * objects found by name and on static state such as charge, the selected interactable and the
 * active scene. That state lives in statics such as World, Engine and SceneManager, so the tests
 * rely on running one at a time, which Play's assembly attribute enforces.
 */
using Tobii.EyeTracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test a job, through the scenes the example builds.</summary>
public class JobTests {
    [Fact]
    public void BreathInputAveragesTheLastFiveFrames() {
        Scene(1, loudness: 5);
        // Recording(0.05) alternates samples of ±0.05 * 32767, which Play's recording gives as
        // loudness 5.
        Assert.Equal(5, MicrophonePCMInput.loudness, 2);
        // Only one frame has been heard, so the five-frame average is 5 / 5 = 1, with the four
        // frames not yet filled counting as silence.
        Assert.Equal(1, MicrophonePCMInput.averageLoudness, 2);
        Frames(4);
        // After five frames of loudness 5 the average is (5 * 5) / 5 = 5.
        Assert.Equal(5, MicrophonePCMInput.averageLoudness, 2);
        // The samples are read behind the recording device's write head, past a silent start.
        Scene(1, loudness: 5, silence: 200);
        // Five frames are enough for the read position to pass the 200 silent samples.
        Frames(5);
        Assert.Equal(5, MicrophonePCMInput.loudness, 2);
    }

    [Fact]
    public void GazeSelectsAndBreathesOnTheInteractableAndTheEyeballFollows() {
        Scene(1, loudness: 10);
        // GazeAt turns the level point (5, 1.5) into a screen pixel through the camera's position,
        // so the gaze lands on the platform.
        GazeAt(5, 1.5f);
        Frames(30);
        Assert.Same(Object("Platform"), EyePointerBehaviour.selectedInteractable);
        Assert.Equal(5, Position("Pointer").x, 0);
        Assert.Equal(new Vector3(5, Position("Platform").y, -0.55f).ToString(), Position("Eyeball").ToString());
    }

    [Fact]
    public void PlayerWalksJumpsAndLands() {
        Scene(1);
        // Hold sets the axis for 20 frames and then puts it back to 0, so the player stops
        // pressing left.
        Hold("Horizontal", -1, 20);
        Assert.True(Position("Player").x < -1);
        Assert.Equal("step", Object("Player").GetComponent<AudioSource>().lastOneShot.name);
        Press(KeyCode.Space, 10);
        Assert.True(Position("Player").y > 1);
        Assert.Equal("jump", Object("Player").GetComponent<AudioSource>().lastOneShot.name);
        Press(KeyCode.Space);
        // With no breath, only costs move the charge: the ground jump leaves the starting 500
        // alone and the double jump takes 100.
        Assert.Equal(400, Player.GetCharge());
        Assert.Equal("doubleJump", Object("Player").GetComponent<AudioSource>().lastOneShot.name);
        Frames(120);
        // After two seconds the player is back on the ground, at height 0.01.
        Assert.Equal(0.01f, Position("Player").y, 3);
        Assert.Equal(true, World.Get<Animator>("PlayerAnimator").parameters["isGrounded"]);
    }

    [Fact]
    public void BreathAimedAtThePlayerChargesItAndGrowsTheBar() {
        Scene(1, loudness: 10);
        GazeAt(0, 0);
        Frames(20);
        Assert.True(Player.GetCharge() > 600);
        // The bar's height grows linearly with charge: 0 gives 1 and 1000 gives 8, so a charge of
        // 600 gives 600 / 1000 * 7 + 1 = 5.2.
        Assert.Equal(Player.GetCharge() / 1000 * 7 + 1, Object("ChargeBar").transform.localScale.y, 3);
    }

    [Fact]
    public void GunShotGivesBreathRecoilsAndCostsCharge() {
        Scene(1);
        // Ten frames pass before the shot so the scene can settle; the shot then takes 100 from
        // the starting 500.
        Frames(10);
        Hold("RightTrigger", 1, 1);
        Frames(5);
        Assert.Equal(400, Player.GetCharge());
        Assert.True(World.Get<PlatformBreathe>("Platform").speed.y > 0);
        // The player starts at x 0, so a negative x means the recoil pushed it left.
        Assert.True(Position("Player").x < 0);
        Assert.Equal("shoot", Object("Gun").GetComponent<AudioSource>().lastOneShot.name);
    }

    [Fact]
    public void PlatformRisesWithBreathAndSinksBack() {
        Scene(1, loudness: 10);
        GazeAt(5, 1.5f);
        Frames(300);
        // Exact equality shows the platform stops at a height of 6 rather than rising further.
        Assert.Equal(6, Position("Platform").y);
        // Pixel (0, 0) moves the gaze off the platform, so it gets no breath and sinks back to its
        // resting height of 1.5.
        EyeTracking.SetGaze(new Vector2(0, 0));
        Frames(120);
        Assert.Equal(1.5f, Position("Platform").y, 3);
    }

    [Fact]
    public void LightBrightensWithBreathAndDims() {
        Scene(1, loudness: 10);
        GazeAt(-2, 4);
        Frames(60);
        Assert.True(World.Get<Light>("Light").intensity > 2);
        EyeTracking.SetGaze(new Vector2(0, 0));
        Frames(60);
        Assert.Equal(0, World.Get<Light>("Light").intensity);
    }

    [Fact]
    public void BirdsFollowAfterTheTriggerAndFallWhenBreathTakesTheirHealth() {
        Scene(1);
        var bird = World.Get<BirdAI>("Bird1");
        var start = bird.transform.position;
        Frames(30);
        // The bird stays where it is until the player reaches the trigger at x 11.2.
        Assert.Equal(start, bird.transform.position);
        Object("Player").transform.position = new Vector3(11.2f, 0.01f, 0);
        Frames(30);
        Assert.True(bird.transform.position.x < start.x);
        // The breath of 11 is more than a bird's health of 10, so the bird is swapped from BirdAI
        // to a Rigidbody, which the physics pulls down.
        bird.GetComponent<EnemyBreath>().BreathInteraction(11, BreathOrigin.player);
        Frames(10);
        Assert.NotNull(Object("Bird1").GetComponent<Rigidbody>());
        Assert.Null(Object("Bird1").GetComponent<BirdAI>());
        Assert.True(bird.transform.position.y < start.y);
    }

    [Fact]
    public void GateOpensOnEyeAndPlayerBreathAndTheNextLevelLoads() {
        Scene(1, loudness: 5);
        Object("Player").transform.position = new Vector3(25, 0.01f, 0);
        // The camera keeps the offset (0, 4.01, -20) from the player, so Pixel still maps gaze
        // points correctly at the gate.
        Object("Camera").transform.position = new Vector3(25, 4.01f, -20);
        Frames(5);
        GazeAt(28, 3);
        Frames(5);
        Hold("RightTrigger", 1, 30);
        // The eye's breath and the player's shot reach the gate together, so the upper door
        // shrinks from its closed height of 3.
        Assert.True(Object("UpperDoor").transform.localScale.y < 3);
        // The overlay fades fully opaque; the UI image takes its target alpha at once.
        Assert.Equal(1, World.Get<Image>("Overlay").alpha);
        Frames(80);
        // A scene load takes effect at the start of the next frame, so the check waits until the
        // overlay's delay has passed and the following level is active.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MusicFadesInAndTheLevelAfterTheFifthSceneIsTheMenu() {
        Scene(4);
        var music = World.Get<AudioSource>("GameManager");
        Frames(50);
        // After 50 frames the music has not started; by frame 120 it is playing, but its volume is
        // still low as it fades in.
        Assert.False(music.isPlaying);
        Frames(70);
        Assert.True(music.isPlaying && music.volume > 0 && music.volume < 0.1f);
        GameManager.instance.NextLevel();
        Frames(80);
        // NextLevel from build index 4 wraps to the menu at index 0 rather than a sixth scene.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CameraFollowsThePlayerAndClosesInAtGameOver() {
        Scene(1);
        Hold("Horizontal", 1, 60);
        Frames(30);
        Assert.Equal(Position("Player").x, Position("Camera").x, 1);
        World.Get<CameraMovement>("Camera").gameOver();
        Frames(60);
        // gameOver brings the camera in to z -3 within one second.
        Assert.Equal(-3, Position("Camera").z, 1);
    }

    [Fact]
    public void WindMachineTurnsWithBreathAndPushesBodies() {
        Scene(1, loudness: 10);
        var crate = new GameObject("Crate") { layer = 8 };
        crate.transform.position = Position("WindMachine") + new Vector3(1, 0, 0);
        // The crate needs a Collider so that layer-masked queries find it, and a Rigidbody whose
        // velocity shows the push.
        crate.AddComponent<Collider>();
        var body = crate.AddComponent<Rigidbody>();
        Frames(10);
        Assert.NotEqual(0, Object("BladeRotation").transform.eulerAngles.x);
        Assert.Equal(-0.44f, Object("Blade1").transform.localPosition.x, 2);
        Assert.Equal(150, World.Get<EOTS_Animation>("WindMachine").myParticleSystem.emissionRate, 0);
        // Physics steps only add to velocity.y, so a positive x velocity must come from the wind's
        // force.
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void GazeIsShownInPixelsAndLostGazeShowsTheIcon() {
        Scene(1);
        EyeTracking.SetGaze(new Vector2(100.4f, 200.6f));
        Frames(1);
        // 100.4 shows as 100 and 200.6 as 201, so the pixels are rounded to the nearest whole
        // number, not cut off.
        Assert.Equal("x (in px): 100", World.Get<Text>("GazeX").text);
        Assert.Equal("y (in px): 201", World.Get<Text>("GazeY").text);
        Assert.False(Object("NoGazeIcon").activeSelf);
        // An invalid gaze sets the status to GazeNotTracked, which shows the icon and its text.
        EyeTracking.SetGaze(new Vector2(300, 400), false);
        Frames(1);
        Assert.True(Object("NoGazeIcon").activeSelf && Object("NoGazeText").activeSelf);
    }

    [Fact]
    public void MenuButtonsLoadALevelByNameAndQuit() {
        Scene(0);
        Assert.Equal("Breathe", World.Find<SceneContent>().Headline);
        // "Level3" resolves to build index 3 through the scene names, and the load waits one
        // frame.
        World.Find<LoadScene>().Load("Level3");
        Frames(1);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Scene(0);
        World.Find<QuitApplication>().StopApplication();
        Assert.True(Application.quitRequested);
    }

    class LogUser : MonoBehaviour {
        void OnGUI() {
            LogBox.AddStream("charge", 1);
            LogBox.AddStream("charge", 2);
        }
    }

    [Fact]
    public void LogBoxDrawsOneLabelAKeyWhenCalledFromOnGUI() {
        Scene(0);
        new GameObject("Log").AddComponent<LogUser>();
        Frames(1);
        // Two calls with the same key in one OnGUI give two labels in call order, each formatted
        // as key, tab, colon, tab, value.
        Assert.Equal(new[] { "charge\t:\t1", "charge\t:\t2" }, GUI.labels);
    }

    [Fact]
    public void BackgroundParticlesSnapToWholeUnits() {
        Scene(1);
        var particles = new ParticleSystem.Particle[1];
        World.Get<ParticleSystem>("Background").GetParticles(particles);
        Assert.Equal(new Vector3(3, 8, 10).ToString(), particles[0].position.ToString());
    }

    [Fact]
    public void CollisionCheck2DStopsShortOfAWall() {
        Scene(0);
        new GameObject("Wall").AddComponent<Collider2D>().transform.position = new Vector3(2, 0, 0);
        Time.deltaTime = 0.1f;
        var speed = CollisionManager.CollisionCheck2D(new Vector2(20, 0), new Vector2(0, 0), new Vector2(1, 1));
        // The wall's box spans x 1.5 to 2.5, and 9.9 over the 0.1 s frame is a move of 0.99
        // instead of the 2 that a speed of 20 asks for.
        Assert.Equal(9.9f, speed.x, 3);
        // A speed of -0.981 is one 0.1 s frame of gravity at 9.81.
        Assert.Equal(-0.981f, speed.y, 3);
    }

    [Fact]
    public void EyesLookingAtIsTheShiftedGazePointOnThePlane() {
        Scene(1);
        EyeTracking.SetGaze(new Vector2(640, 360));
        var camera = Position("Camera");
        // The centre pixel (640, 360) maps to 5 units left of the camera and 0.4 units above it,
        // on the plane z = 0.
        Assert.Equal(new Vector3(camera.x - 5, camera.y + 0.4f, 0).ToString(), Eyes.LookingAt().ToString());
    }
}

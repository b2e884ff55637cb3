/*
 * Checks the boundaries behind the jobs, using the same Play helpers as the job tests. These cover
 * charge limits and costs, how often jumps and shots fire, parenting on platforms, the gate's
 * timing window, the pointer's input source, what gaze may select, camera zoom limits and gaze
 * text during lost tracking. Each test reloads its scene, so the values it asserts start from the
 * scene's own state, such as a charge of 500.
 */
using Tobii.EyeTracking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on, related cases together.</summary>
public class RuleTests {
    [Fact]
    public void ChargeStaysWithinBoundsAndACostNeedsStrictlyMore() {
        Scene(1);
        // 500 - 400 leaves exactly 100, the cost of a jump or a shot.
        Player.UpdateCharge(-400);
        Assert.False(Player.CanJump() || Player.CanShoot());
        Hold("RightTrigger", 1, 1);
        // A charge equal to the cost is not enough, so the trigger fires nothing and the charge
        // stays at 100.
        Assert.Equal(100, Player.GetCharge());
        Player.UpdateCharge(1);
        // At 101 the charge is strictly more than the cost, so both actions are allowed.
        Assert.True(Player.CanJump() && Player.CanShoot());
        Player.UpdateCharge(-5000);
        Assert.Equal(0, Player.GetCharge());
        Player.UpdateCharge(5000);
        Assert.Equal(1000, Player.GetCharge());
        // Full charge gives a bar height of 1000 / 1000 * 7 + 1 = 8.
        Assert.Equal(8, Object("ChargeBar").transform.localScale.y);
    }

    [Fact]
    public void DoubleJumpWorksOnceUntilLanding() {
        Scene(1);
        Frames(5);
        Press(KeyCode.Space, 10);
        // The joystick button also counts as jump, so this is the double jump that costs 100.
        Press(KeyCode.Joystick1Button0, 5);
        Press(KeyCode.Space, 5);
        // The third press in the air changes nothing, and the charge stays at 400.
        Assert.Equal(400, Player.GetCharge());
        Frames(120);
        Press(KeyCode.Space, 10);
        Press(KeyCode.Space);
        // Landing restores the double jump, which takes the charge from 400 to 300.
        Assert.Equal(300, Player.GetCharge());
    }

    [Fact]
    public void TouchingTheObstacleRestartsTheLevel() {
        Scene(1);
        var player = Object("Player");
        Hold("Horizontal", -1, 60);
        // Walking left for a second reaches the obstacle and fades the overlay fully opaque.
        Assert.Equal(1, World.Get<Image>("Overlay").alpha);
        Frames(140);
        Assert.True(player == null);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The reloaded level puts a new player at its start, x 0.
        Assert.Equal(0, Position("Player").x, 1);
    }

    [Fact]
    public void PlayerRidesThePlatformItLandsOnUntilItJumps() {
        Scene(1, loudness: 10);
        Object("Player").transform.position = new Vector3(5.5f, 2.5f, 0);
        Frames(30);
        // Landing on the platform makes the player a child of the platform's transform.
        Assert.Same(Object("Platform").transform, Object("Player").transform.parent);
        GazeAt(5.5f, 1.5f);
        Frames(60);
        // While the platform rises with breath, the player stays 0.76 above it.
        Assert.Equal(Position("Platform").y + 0.76f, Position("Player").y, 2);
        Press(KeyCode.Space, 5);
        Assert.Null(Object("Player").transform.parent);
    }

    [Fact]
    public void GateOpensOnlyWhenTheOtherBreathComesWithinHalfASecond() {
        Scene(1);
        var gate = World.Get<FinishBreathe>("Gate");
        gate.BreathInteraction(1, BreathOrigin.eye);
        // 36 frames at 1/60 s is 0.6 s, longer than the half-second window, so the door stays at
        // its closed height of 3.
        Frames(36);
        gate.BreathInteraction(1, BreathOrigin.player);
        Frames(36);
        Assert.Equal(3, Object("UpperDoor").transform.localScale.y);
        gate.BreathInteraction(1, BreathOrigin.eye);
        // 20 frames is about 0.33 s, inside the window, so the gate opens.
        Frames(20);
        gate.BreathInteraction(1, BreathOrigin.player);
        Frames(10);
        Assert.True(Object("UpperDoor").transform.localScale.y < 3);
    }

    [Fact]
    public void Keypad5TogglesBetweenGazeAndMouse() {
        Scene(1);
        GazeAt(5, 1.5f);
        Input.mousePosition = Pixel(-2, 4);
        Frames(2);
        // Gaze drives the pointer by default, and the mouse at x -2 is ignored until Keypad5
        // switches the source.
        Assert.Equal(5, Position("Pointer").x, 0);
        Press(KeyCode.Keypad5, 2);
        Assert.Equal(-2, Position("Pointer").x, 0);
        Press(KeyCode.Keypad5, 2);
        Assert.Equal(5, Position("Pointer").x, 0);
    }

    [Fact]
    public void GazeNeverSelectsTheGatesShotPartOrABird() {
        Scene(1, loudness: 10);
        Object("Player").transform.position = new Vector3(20, 0.01f, 0);
        Object("Camera").transform.position = new Vector3(20, 4.01f, -20);
        GazeAt(16, 4);
        Frames(5);
        GazeAt(28, 0.5f);
        Frames(5);
        // Even with loudness 10, gaze on the bird at (16, 4) and on the gate's lower part at (28,
        // 0.5) selects nothing and leaves the bird's health at 10.
        Assert.True(EyePointerBehaviour.selectedInteractable == null);
        Assert.Equal(10, World.Get<BirdAI>("Bird1").health);
    }

    [Fact]
    public void ZoomIsClampedBetweenHalfAndThree() {
        Scene(1);
        var follow = World.Get<CameraMovement>("Camera");
        follow.zoom = 10;
        Frames(60);
        Assert.Equal(3, follow.zoom);
        // Camera z works out to -10 times the zoom, so a zoom clamped to 3 gives -30 and a zoom of
        // 0.5 gives -5.
        Assert.Equal(-30, Position("Camera").z, 1);
        follow.zoom = 0.1f;
        Frames(60);
        Assert.Equal(-5, Position("Camera").z, 1);
    }

    [Fact]
    public void GunShootsOncePerTriggerPress() {
        Scene(1);
        Hold("RightTrigger", 1, 30);
        // Holding the trigger for 30 frames fires a single shot, taking the charge from 500 to
        // 400.
        Assert.Equal(400, Player.GetCharge());
        // Hold has put the axis back to 0, and this frame registers the release so that the next
        // press fires again.
        Frames(1);
        Hold("RightTrigger", 1, 1);
        Assert.Equal(300, Player.GetCharge());
    }

    [Fact]
    public void GazeTextsKeepTheirValuesWhileTheGazeIsInvalid() {
        Scene(1);
        EyeTracking.SetGaze(new Vector2(100, 200));
        Frames(1);
        EyeTracking.SetGaze(new Vector2(300, 400), false);
        Frames(1);
        // An invalid gaze of (300, 400) leaves the texts showing the last valid point.
        Assert.Equal("x (in px): 100", World.Get<Text>("GazeX").text);
        Assert.Equal("y (in px): 200", World.Get<Text>("GazeY").text);
    }
}

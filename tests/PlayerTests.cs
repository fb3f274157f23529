/*
 * Checks the controller through Scene alone: each test sets the static Input, runs Scene.Step and
 * reads the transform, animation, camera or joystick outputs. Walk is the shared path: build, land
 * while pressing the centre, then hold a press for 50 steps of 0.02 s.
 */
using UnityEngine;
using Xunit;

// One class: the tests share static state.
public class PlayerTests
{
    static void Press(float x, float y, int steps)
    {
        Input.pressed = true;
        Input.mousePosition = new Vector3(x, y, 0);
        Scene.Step(steps);
    }

    // Lets the character land, then holds a press at (x, y) for 1 s.
    static PlayerController Walk(float x, float y)
    {
        PlayerController player = Scene.Build();
        player.mainCamera.enabled = false;
        Press(100, 100, 20);    // At the centre: force 0
        Press(x, y, 50);
        return player;
    }

    [Theory]
    [InlineData(100f, 200f, 3f, 1f)]        // Up: 0.5 × 6 units/s
    [InlineData(101f, 0f, -1.5f, 0.6f)]     // Down: 0.5 × 3 units/s
    public void UpOrDownPushWalksForwardOrBack(float x, float y, float z, float speed)
    {
        PlayerController player = Walk(x, y);
        Animation animation = player.player.GetComponent<Animation>();
        Assert.Equal(z, player.transform.position.z, 3);
        // Walk turned the camera off, so this also checks it is back on after walking.
        Assert.True(animation.IsPlaying("walk") && animation["walk"].speed == speed && player.mainCamera.enabled);
    }

    [Theory]
    [InlineData(200f, 1f)]
    [InlineData(0f, -1f)]
    public void SidePushStepsDiagonallyAndTurnsThatWay(float x, float side)
    {
        Transform transform = Walk(x, 100).transform;
        Assert.True(transform.position.z > 1f && transform.position.x * side > 1f);
        // The forward axis must lean toward the pushed side, not just the position.
        Assert.True(transform.TransformDirection(new Vector3(0, 0, 1)).x * side > 0.3f);
    }

    [Theory]
    [InlineData(100f)]
    [InlineData(200f)]    // Pushed up, it falls no faster
    public void InTheAirItFallsUnderGravityAndStopsOnTheGround(float y)
    {
        PlayerController player = Scene.Build();
        Press(100, y, 5);
        // Each step adds 20 × 0.02 to the fall speed, then moves 0.02 s.
        Assert.Equal(1 - 0.008f * (1 + 2 + 3 + 4 + 5), player.transform.position.y, 4);
        Scene.Step(15);
        // Twenty steps would fall 0.008 × 210 = 1.68 units, so by step 16 it reaches the plane,
        // and the clamp holds it at exactly 0.
        Assert.Equal(0f, player.transform.position.y);
    }

    [Theory]
    [InlineData(100f, 180f)]    // Force 0.8
    [InlineData(200f, 200f)]    // Exactly 45°
    [InlineData(100f, 0f)]      // Exactly 180°
    public void WeakOrBorderPushLeavesItWhereItIs(float x, float y)
    {
        // Equal compares all three fields, so any drift at all fails.
        Assert.Equal(Vector3.zero, Walk(x, y).transform.position);
    }

    [Fact]
    public void JoystickGivesAngleAndForceWhilePressed()
    {
        JoystickCircle joystick = Scene.Build().joystickCircle;
        Press(150, 100, 1);
        // (150, 100) is 50 pixels right of the centre: Atan2(50, 0) gives 90° and 50 / 100 gives
        // 0.5.
        Assert.Equal(90f, joystick.outputAngleRad * Mathf.Rad2Deg, 3);
        Assert.Equal(0.5f, joystick.outputForce, 3);
        Input.pressed = false;
        Scene.Step(1);
        Assert.Equal(0f, joystick.outputForce);
    }
}

/*
 * Runs the example scene through scripted frames and checks what the tools, camera, physics and
 * event manager leave behind. The helpers feed Input the same way Program.Main does. A key is
 * added once and is seen for one frame, because RunFrame clears it. An axis is written again
 * before every frame. The tests share the engine's static state, so they must not run in parallel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.VFX;
using Xunit;

// The engine stand-in is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene, feeds input as a player would and runs frames.
/// </summary>
public class JobTests
{
    private readonly Inventory tools;
    private readonly Transform player, cam, cube;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a freshly built scene.
    /// </summary>
    public JobTests()
    {
        Program.BuildScene();
        tools = GameObject.Find("Tools").GetComponent<Inventory>();
        player = GameObject.Find("Player").transform;
        cam = GameObject.Find("Main Camera").transform;
        cube = GameObject.Find("Cube").transform;
    }

    private static void Press(string name, int frames = 1)
    {
        // The key is down for the first of the frames only. The remaining frames let whatever it
        // started play out.
        Input.down.Add(name);
        Idle(frames);
    }

    private static void Hold(string axis, float value, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            // RunFrame clears the axes, so the value is set again before each frame.
            Input.axes[axis] = value;
            Engine.RunFrame();
        }
    }

    private static void Idle(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
    }

    private static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        // Compares by distance, not per component. The default tolerance of 0.01 covers float
        // rounding in the stub rotations.
        Assert.True((expected - actual).magnitude < within, $"expected {expected}, got {actual}");
    }

    private string Effect => tools.RewindGun.GetComponent<VisualEffect>().lastEvent;

    [Fact]
    public void MouseTurnsYawAndPitchAndPitchHoldsAt90()
    {
        Hold("Mouse X", 90);
        Hold("Mouse Y", -30);
        Assert.Equal(90, player.localEulerAngles.y, 1);
        Assert.Equal(30, cam.localEulerAngles.x, 1);
        // A large downward mouse move must not push the pitch past 90.
        Hold("Mouse Y", -500);
        Assert.Equal(90, cam.localEulerAngles.x, 1);
    }

    [Fact]
    public void WalkingMovesAlongTheFacingOnTheFloor()
    {
        Hold("Mouse X", 90);
        Hold("Vertical", 1, 50);
        Assert.True(player.position.x > 0.2f);
        // The player must stay on the floor and move only along x, the way it faces after a
        // 90-degree turn.
        Near(new Vector3(player.position.x, 0, 0), player.position);
    }

    [Fact]
    public void HolderUpPointsAgainstChangedGravity()
    {
        Physics.gravity = new Vector3(0, 0, 9.81f);
        Idle(1);
        Near(new Vector3(0, 0, -1), GameObject.Find("Player Holder").transform.up);
    }

    [Fact]
    public void Alpha2FlipsRewindGunOutAndGun2In()
    {
        // 25 frames give the switch time to finish, and pitch is back at 0 afterwards.
        Press("Alpha2", 25);
        Assert.False(tools.RewindGun.activeSelf);
        Assert.True(tools.Gun2.activeSelf);
        Assert.Equal(0, tools.pitch);
    }

    [Fact]
    public void KeyPressedMidFlipChangesNothing()
    {
        Press("Alpha2", 5);
        // Alpha3 arrives five frames into the Alpha2 switch and must be ignored.
        Press("Alpha3", 25);
        Assert.True(tools.Gun2.activeSelf);
        Assert.False(tools.Gun3.activeSelf);
    }

    [Fact]
    public void SecondShotRewindsTheCubeToWhereRecordingBegan()
    {
        Press("Fire1");
        Vector3 start = cube.position;
        Assert.Equal("Record", Effect);
        Idle(20);
        // Over 20 frames of 0.02 s under gravity, the stub step moves the cube about 9.81 × 0.0004
        // × 210, roughly 0.82 down, which is more than 0.5.
        Assert.True(cube.position.y < start.y - 0.5f);
        Press("Fire1", 23);
        Assert.Equal("Stop", Effect);
        // After the second shot and 23 frames, the cube is back within 0.05 of where the first
        // shot found it.
        Near(start, cube.position, 0.05f);
    }

    [Fact]
    public void Fire2DuringRecordingCancelsAndEndsIt()
    {
        Press("Fire1", 3);
        Press("Fire2");
        Assert.Equal("Cancel", Effect);
        // Ended: the next shot records afresh instead of rewinding.
        Press("Fire1");
        Assert.Equal("Record", Effect);
    }

    [Fact]
    public void ShotAtWallRecordsNothingAndShakesTheCamera()
    {
        Hold("Mouse X", 90);
        Press("Fire1", 10);
        // Turned 90 degrees, the ray hits a wall with no Rigidbody, so neither the effect nor the
        // animator gets an event.
        Assert.Null(Effect);
        Assert.Null(tools.RewindGun.GetComponent<Animator>().state);
        Assert.True((cam.localPosition - new Vector3(0, 1.6f, 0)).magnitude > 0);
        // 0.4 s is 20 frames; float rounding adds one.
        Idle(12);
        // 10 frames plus 12 frames is 22, which covers the 21 frames the shake lasts.
        Near(new Vector3(0, 1.6f, 0), cam.localPosition, 1e-5f);
    }

    [Fact]
    public void ShiftHandsTheCubeTheControlsAndFire2TakesThemBack()
    {
        Press("Alpha3", 25);
        Hold("Mouse Y", -20);
        Quaternion view = cam.rotation;
        Press("Fire1", 3);
        Assert.Equal("Cube", cam.parent.name);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.False(player.GetComponent<PlayerMovement>().enabled);
        Assert.False(player.GetComponent<CamControl>().enabled);
        // After the hand-over, the camera's world pitch must still be the 20 degrees set before
        // it.
        Assert.Equal(20, cam.eulerAngles.x, 1);
        float z = cube.position.z;
        Hold("Vertical", 1, 20);
        Assert.True(cube.position.z > z + 0.01f);

        Press("Fire2", 25);
        Assert.Equal("Player", cam.parent.name);
        Near(new Vector3(0, 1.6f, 0), cam.localPosition);
        // Back on the player, the camera faces where it faced before the shot.
        Near(view * Vector3.forward, cam.forward);
        Assert.Null(cube.GetComponent<PlayerMovement>());
        Assert.Null(cube.GetComponent<CamControl>());
        Assert.True(player.GetComponent<PlayerMovement>().enabled);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void GravityShotAtWallMakesItTheFloor()
    {
        Press("Alpha2", 25);
        Hold("Mouse X", 90);
        // The gun writes the new gravity on its next update, and the holder turns the frame after.
        Press("Fire1", 3);
        // The wall hit is at +x, so gravity, 9.81 long, points there and the holder's up points
        // the other way.
        Near(new Vector3(9.8f, 0, 0), Physics.gravity);
        Near(new Vector3(-1, 0, 0), GameObject.Find("Player Holder").transform.up);
        Idle(60);
        // Physics.Step casts from the cube's centre, so the cube stops 0.001 short of the wall
        // face at x = 5.
        Assert.True(cube.position.x > 4.9f);
    }

    [Fact]
    public void BatteryTurns180DegreesASecond()
    {
        Idle(10);
        // 10 frames of 0.02 s is 0.2 s, and at 180 degrees a second that gives 36 degrees.
        Assert.Equal(36, tools.RewindGun.GetComponent<EventTrigger>().battery.localEulerAngles.x, 1);
    }

    [Fact]
    public void ListenerHearsItsEvent()
    {
        int heard = 0;
        EventManager.StartListening("jump", () => heard++);
        EventManager.TriggerEvent("jump");
        Assert.Equal(1, heard);
    }

    [Fact]
    public void ListenersShareANameAndStopListeningSilencesOne()
    {
        int first = 0, second = 0;
        UnityAction one = () => first++;
        EventManager.StartListening("jump", one);
        EventManager.StartListening("jump", () => second++);
        EventManager.TriggerEvent("jump");
        EventManager.StopListening("jump", one);
        EventManager.TriggerEvent("jump");
        // Triggering a name with no listeners must do nothing. The first listener counts once and
        // the second twice.
        EventManager.TriggerEvent("nobody listens");
        Assert.Equal((1, 2), (first, second));
    }
}

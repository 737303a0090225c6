/*
 * Tests for the player in a new game, each played through Play's text commands, which run in
 * order, advance game time and return status text. The tests check scene objects, wrist UI and
 * that returned text. Some state lasts between tests in the same process, such as Time.timeScale
 * and GameManager.instance, and the assembly runs tests one at a time.
 */
using System.Linq;
using TheMountain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void Walk_AlongHeadYaw_CapsuleFollowsHeadset_FallsOffTheGround()
    {
        // Facing yaw 90 and pushing the stick forward for one second moves about 3 units along +x,
        // and the capsule takes a height of 1.4 for a head at 1.2.
        Run("click Play", "head 0 1.2 0 90", "stick 0 1", "wait 1");
        Assert.InRange(Pos("Player").x, 2.9f, 3.1f);
        Assert.Equal(0, Pos("Player").y);
        Assert.Equal(1.4f, Obj("Player").GetComponent<CharacterController>().height, 3);
        // Turning to -90 walks back along -x past the ground's edge, so after five seconds the
        // capsule has fallen below y -1.
        Run("head 0 1.7 0 -90", "wait 5");
        Assert.True(Pos("Player").y < -1);
    }

    [Fact]
    public void Dash_CarriesAlongTheStick_OnlyOncePerCooldown()
    {
        // Waiting two seconds first lets the dash bar fill to about 1.
        Run("click Play", "head 0 1.7 0 -90", "wait 2", "stick 0 1");
        var dashBar = Obj(UI + "Left UI/Dash Bar/Blue").transform;
        Assert.InRange(dashBar.localScale.x, 1, 1.02f);
        float x = Pos("Player").x;
        // A dash plus 0.4 s of walking covers 3.2 to 3.5 units and drains the bar to about 0.2.
        Run("dash", "wait 0.4");
        Assert.InRange(x - Pos("Player").x, 3.2f, 3.5f);
        Assert.InRange(dashBar.localScale.x, 0.2f, 0.25f);
        x = Pos("Player").x;
        // A second dash inside the cooldown adds nothing: 1.2 to 1.3 units is only the walk, 0.4 s
        // at about 3 units per second.
        Run("dash", "wait 0.4");
        Assert.InRange(x - Pos("Player").x, 1.2f, 1.3f);
    }

    [Fact]
    public void WristUiAndPause_Toggle()
    {
        Run("click Play", "press primary");
        Assert.True(Obj(UI + "Left UI").activeSelf);
        Run("press primary");
        Assert.False(Obj(UI + "Left UI").activeSelf);

        // The stick is pushed while paused, and z staying at 0 shows that a timeScale of 0 stops
        // movement.
        var status = Run("press secondary", "stick 0 1", "wait 1");
        Assert.True(Obj(UI + "Pause UI").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("paused=True", status);
        Assert.Equal(0, Pos("Player").z);
        Assert.Contains("paused=False", Run("press secondary"));
        Assert.False(Obj(UI + "Pause UI").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Health_DamageHealCapAndDeath()
    {
        Run("click Play");
        // Health bar scale is health over 100, so 30 damage gives 70 and 0.7; a negative amount
        // heals and stops at 100.
        Player.TakeDamage(30);
        Assert.Contains("Player plays pain", Run("wait 0.1"));
        Assert.Equal("HEALTH: 70", Obj(UI + "Left UI/Health Bar/Health Text").GetComponent<Text>().text);
        Assert.Equal(0.7f, Obj(UI + "Left UI/Health Bar/Red").transform.localScale.x, 3);
        Player.TakeDamage(-50);
        Assert.Contains("HEALTH: 100", Run("wait 0.1"));

        // After death the pause UI shows its death text, and later heals or hits neither change
        // health from 0 nor play any sound.
        Player.TakeDamage(150);
        Assert.Contains("Player plays death", Run("stick 0 1", "wait 1"));
        Assert.True(Obj(UI + "Pause UI").activeSelf);
        Assert.True(Obj(UI + "Pause UI/Death Text").activeSelf);
        Assert.Equal(0, Pos("Player").z);
        Player.TakeDamage(-50);
        Player.TakeDamage(10);
        var after = Run("wait 0.1");
        Assert.Contains("HEALTH: 0", after);
        Assert.DoesNotContain("plays", after);
    }

    [Fact]
    public void Drowning_KillsOnlyThePlayer()
    {
        Run("click Play", "grab Mace", "hand 8 1 0", "wait 0.5");
        // Dropping the carried Mace at hand x 8 costs the player no health; walking along +x for
        // two seconds then kills them.
        Assert.Contains("HEALTH: 100", Run("drop"));
        var status = Run("head 0 1.7 0 90", "stick 0 1", "wait 2");
        Assert.Contains("Player plays death", status);
        Assert.Contains("HEALTH: 0", status);
        Assert.True(Obj(UI + "Pause UI/Death Text").activeSelf);
    }

    [Fact]
    public void HealthPickup_HealsAndIsRemoved()
    {
        Run("click Play");
        // From 50 health, using the pickup heals 25 to 75, empties its collider list and destroys
        // it.
        Player.TakeDamage(50);
        var pickup = Obj("Health Pickup").GetComponent<UnityEngine.XR.Interaction.Toolkit.XRGrabInteractable>();
        Assert.NotEmpty(pickup.colliders);
        var status = Run("grab Health Pickup", "use");
        Assert.Contains("One shot audio plays heal", status);
        Assert.Contains("HEALTH: 75", status);
        Assert.Empty(pickup.colliders);
        Assert.Null(Obj("Health Pickup"));
    }

    [Fact]
    public void GameFlow_PlayMenuExitAndQuit()
    {
        Assert.Contains("[Mountain]", Run("click Play"));
        var manager = GameManager.instance;
        Assert.Contains("[TitleScreen]", Run("click Menu"));
        // After walking backward, the scene still reads Mountain 1.5 s later and TitleScreen 0.5 s
        // after that; the same GameManager stays alive, with one copy only.
        Run("click Play", "stick 0 -1", "wait 2.5", "stick 0 0");
        Assert.Contains("[Mountain]", Run("wait 1.5"));
        Assert.Contains("[TitleScreen]", Run("wait 0.5"));
        Assert.Same(manager, GameManager.instance);
        Assert.Single(Engine.Live(false), o => o.name == "GameManager");

        Assert.Contains("Quit game.", Run("click Quit"));
        Assert.True(game.quit);
    }

    [Fact]
    public void AdaptiveMusic_FollowsThePlayersArea()
    {
        Assert.Contains("Music snapshot Snapshot 1", Run("click Play"));
        // A held Gun moved to z 11 changes no snapshot; the player walking forward 3.5 s reaches
        // area 2.
        Assert.DoesNotContain("snapshot", Run("grab Gun", "hand 0 1 11", "wait 0.5"));
        var status = Run("drop", "stick 0 1", "wait 3.5");
        Assert.Contains("Music snapshot Snapshot 2", status);
        Assert.Contains("area=2", status);

        // The gizmo's colour follows triggerLevel: red at first, black after it is set to 0.
        Assert.Contains("Gizmos.DrawWireCube (0.00, 1.00, 32.50) size (20.00, 4.00, 15.00) RGBA(1.000, 0.000, 0.000", Run("select Area 3"));
        Obj("Area 3").GetComponent<AdaptiveAudioTrigger>().triggerLevel = 0;
        Assert.Contains("RGBA(0.000, 0.000, 0.000", Run("select Area 3"));
    }

    [Fact]
    public void MusicLoop_JumpsBackPastTheEnd()
    {
        // Music past 7.5 s jumps back to about 2 s within the next 0.2 s.
        Run("click Play", "wait 7.9");
        var music = Obj("Music").GetComponent<AudioSource>();
        Assert.True(music.time > 7.5f);
        Run("wait 0.2");
        Assert.InRange(music.time, 2, 2.2f);
    }

    [Fact]
    public void EmptyPose_ReportsNoDataAndLeavesTheCameraWhereTheHeadsetPutIt()
    {
        // The provider reports NoData with a zero pose, and the camera keeps the headset's local
        // position and yaw.
        Run("click Play", "head 0.3 1.5 0.2 45", "wait 0.5");
        var camera = Obj("Player/Camera Offset/Main Camera");
        Assert.Equal(UnityEngine.SpatialTracking.PoseDataFlags.NoData, camera.GetComponent<EmptyPoseProvider>().GetPoseFromProvider(out var pose));
        Assert.Equal(Vector3.zero, pose.position);
        Assert.Equal(new Vector3(0.3f, 1.5f, 0.2f).ToString(), camera.transform.localPosition.ToString());
        Assert.Equal(45, camera.transform.eulerAngles.y, 2);
    }
}

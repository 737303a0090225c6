/*
 * xUnit tests for the held items and the level pieces they trigger, driven by text commands passed
 * to Run, such as click, grab, hand, use, drop, press, trigger, grip and head. Object paths go
 * through Obj and Pos. Positions are compared as Vector3.ToString text, which rounds to two
 * decimals. Between them the tests cover the gun's fire rate, mace damage, light skulls, pillars
 * opening for their skull, hand models, grabbing and dropping, and objects that follow or face the
 * camera.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using Xunit;

public class ItemTests : Play
{
    /// <summary>
    /// Slash-separated path from the player root to the right controller; the tests also use it to
    /// find objects held in that hand.
    /// </summary>
    const string RightHand = "Player/Camera Offset/Right Hand Controller";

    [Fact]
    public void Gun_FiresOncePerInterval_AndRespawnsWhenFallen()
    {
        Assert.Contains("Gun plays gun pickup", Run("click Play", "grab Gun"));
        var shot = Run("use");
        Assert.Contains("Gun plays shot", shot);
        // Each shot makes two muzzle flash clones and sets the animator's Shoot flag.
        Assert.Equal(2, Engine.Live(false).Count(o => o.name == "Muzzle Flash(Clone)"));
        Assert.True(Obj("Gun").GetComponent<Animator>().GetBool("Shoot"));
        // A second use at once does not fire, and one after 0.5 s does, so the interval between
        // shots is at most half a second.
        Assert.DoesNotContain("shot", Run("use"));
        Assert.Contains("Gun plays shot", Run("wait 0.5", "use"));

        // The hand drops 11 below the origin. Within 0.1 s the gun is back at its start point
        // (0.5, 1, 1.5).
        Run("hand 0 -11 0", "wait 0.1");
        Assert.Equal("(0.50, 1.00, 1.50)", Pos("Gun").ToString());
    }

    [Fact]
    public void Mace_DamagesBySpeed_AndRespawnsWhenFallen()
    {
        EnterEncounter();
        Assert.Contains("Mace plays mace pickup", Run("grab Mace", "wait 0.5"));
        var dog = Pos("Dog") - Pos("Player");
        // Swing moves the hand from 3 short of the dog along z onto the dog in two steps, because
        // the damage depends on how fast the mace moves. FormattableString.Invariant keeps a dot
        // as the decimal separator in the commands.
        string Swing() => Run(FormattableString.Invariant($"hand {dog.x} 0.5 {dog.z - 3}"), FormattableString.Invariant($"hand {dog.x} 0.5 {dog.z}"));
        var swing = Swing();
        Assert.Contains("Mace plays thud", swing);
        Assert.Contains("Dog plays Dog death", swing);
        // A second swing at the spot where the dog was must not cause another death, and the enemy
        // count stays at 1.
        swing = Swing();
        Assert.DoesNotContain("death", swing);
        Assert.Contains("enemies=1", swing);

        Run("hand 0 -20 0", "wait 0.1");
        Assert.Equal("(-0.50, 1.00, 1.50)", Pos("Mace").ToString());
    }

    [Fact]
    public void LightSkulls_ColourDimOnceHeldLightUpAndRespawn()
    {
        Run("click Play");
        // The tag sits on the skull child, not on the Blue Skull root.
        Assert.Equal("Bluelight", Obj("Blue Skull/Skull").tag);
        var light = Obj("Yellow Skull").GetComponent<Light>();
        // The light colour goes above 1 in red and green, while the emission is half-strength
        // yellow. One second after start, the intensity is 1.
        Assert.Equal(new Color(1.5f, 1.5f, 0), light.color);
        Assert.Equal(new Color(0.5f, 0.5f, 0), Obj("Yellow Skull/Skull").GetComponent<Renderer>().material.GetColor("_Emission"));
        Run("wait 1");
        Assert.Equal(1, light.intensity);

        Run("grab Yellow Skull", "wait 3");
        // Holding the skull for 3 s dims the light to 0.9, checked to two decimals. Two presses of
        // the secondary button leave it there, and use raises it to 2.
        Assert.Equal(0.9f, light.intensity, 2);
        Run("press secondary", "wait 1", "press secondary");
        Assert.Equal(0.9f, light.intensity, 2);
        Run("use");
        Assert.Equal(2, light.intensity, 2);
        // Dropped after a fall, the skull returns to (2.5, 1, 1.5).
        Run("drop", "hand 0 -11 0", "grab Yellow Skull", "drop", "wait 0.1");
        Assert.Equal("(2.50, 1.00, 1.50)", Pos("Yellow Skull").ToString());
    }

    [Fact]
    public void Pillars_MoveForTheirSkullOnly()
    {
        // The gun placed at the blue skull's spot leaves Blue Stone at height 2, so only the
        // matching skull moves a pillar.
        Run("click Play", "grab Gun", "hand -3 1 6", "wait 0.5");
        Assert.Equal(2, Pos("Blue Stone").y);

        var status = Run("grab Red Skull", "wait 1.1");
        Assert.Contains("Red Pillar plays Red Pillar rumble", status);
        Assert.Contains("Music snapshot", status);
        // After 1.1 s, the gate's x must lie within 0.1 of -0.5.
        Assert.InRange(Pos("Gate").x, -0.6f, -0.4f);
        Run("hand -6 1 -3");
        // Blue Pillar opens when the blue skull is brought to (-3, 1, 6), and the hidden dog
        // appears, raising the count to one enemy.
        status = Run("grab Blue Skull", "hand -3 1 6");
        Assert.Contains("Blue Pillar plays Blue Pillar rumble", status);
        Assert.Contains("enemies=1", status);
        Assert.True(Obj("Pillar Dog").activeSelf);
        Assert.Contains("Other Pillars plays Other Pillars rumble", Run("grab Yellow Skull", "hand 3 1 6", "wait 1.1"));
        // The yellow skull at (3, 1, 6) moves both side pillars: the left one down to about -0.5
        // and the right one to about 10.5 in z. After five more seconds, all three pillar objects
        // are gone.
        Assert.InRange(Pos("Left Pillar").y, -0.6f, -0.4f);
        Assert.InRange(Pos("Right Pillar").z, 10.4f, 10.6f);
        Run("wait 5");
        Assert.All(new[] { "Red Pillar", "Blue Pillar", "Other Pillars" }, name => Assert.Null(Obj(name)));
    }

    [Fact]
    public void SecretPillar_OpensForTheRedSkull()
    {
        // The red skull at (-6, 1, -3) opens the secret pillar, and 1.1 s later the wall is near x
        // -8.5. The pillar object is gone after five more seconds.
        Assert.Contains("Secret Pillar plays Secret Pillar rumble", Run("click Play", "grab Red Skull", "hand -6 1 -3", "wait 1.1"));
        Assert.InRange(Pos("Secret Wall").x, -8.6f, -8.4f);
        Run("wait 5");
        Assert.Null(Obj("Secret Pillar"));
    }

    [Fact]
    public void HandPresence_OneModelEach_FollowsTriggerAndGrip_KeepsTrying()
    {
        // The right trigger and the left grip values reach the Trigger and Grip floats of each
        // hand model's animator.
        Run("click Play", "trigger R 0.7", "grip L 0.3");
        var rightHand = Obj(RightHand + "/Hand Model(Clone)").GetComponent<Animator>();
        Assert.Equal(0.7f, rightHand.GetFloat("Trigger"));
        Assert.Equal(0.3f, Obj(UI + "Hand Model(Clone)").GetComponent<Animator>().GetFloat("Grip"));

        // The right device is removed, and half a second later a new one is connected. Its feature
        // table is empty, so the trigger reads 0. The assertion after it requires that the right
        // hand still holds exactly one model.
        InputDevices.connected.Remove(game.right);
        Run("wait 0.5");
        InputDevices.connected.Add(new InputDevice(XRNode.RightHand, InputDeviceCharacteristics.Right | InputDeviceCharacteristics.Controller));
        Run("wait 0.1");
        Assert.Equal(0, rightHand.GetFloat("Trigger"));
        Assert.Single(Engine.Live(false), o => o.name == "Hand Model(Clone)" && o.transform.parent == Obj(RightHand).transform);
    }

    [Fact]
    public void Grab_ItemMovesWithTheHand_DropReturnsItToTheRoot()
    {
        Run("click Play", "grab Mace", "hand 1 1 1");
        // A held mace is parented to the right hand and moves with it to (1, 1, 1).
        Assert.Same(Obj(RightHand).transform, Obj(RightHand + "/Mace").transform.parent);
        Assert.Equal("(1.00, 1.00, 1.00)", Pos(RightHand + "/Mace").ToString());
        // After the drop the mace has no parent and stays at (1, 1, 1) while the hand moves on.
        Run("drop", "hand 0 1 0");
        Assert.Null(Obj("Mace").transform.parent);
        Assert.Equal("(1.00, 1.00, 1.00)", Pos("Mace").ToString());
    }

    [Fact]
    public void Pocket_StaysAtTheBodyTurnedToTheCamera()
    {
        // With the head at (0.5, 1.7, 0.5) turned 90 degrees, the pocket must sit at (0.80, 1.03,
        // 0.60) with a yaw of 90.
        Run("click Play", "head 0.5 1.7 0.5 90", "wait 0.1");
        var pocket = Obj("Pocket").transform;
        Assert.Equal("(0.80, 1.03, 0.60)", pocket.position.ToString());
        Assert.Equal(90, pocket.eulerAngles.y, 2);
    }

    [Fact]
    public void LookAtPlayer_FacesTheCamera()
    {
        Run("click Play", "head 2 1.7 3 0", "wait 0.1");
        var toCamera = (Pos("Player/Camera Offset/Main Camera") - Pos("Sign")).normalized;
        // A dot product above 0.999 between unit vectors means the sign faces within about 2.6
        // degrees of the camera.
        Assert.True(Vector3.Dot(Obj("Sign").transform.forward, toCamera) > 0.999f);
    }
}

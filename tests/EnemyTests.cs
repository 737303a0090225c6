/*
 * xUnit tests that drive the game through text commands passed to Run, such as stick, wait, aim,
 * use, grab and select. Each test first calls EnterEncounter. The tests then search the text that
 * Run returns for logged sounds, music snapshots, health and status lines, and read objects
 * through Obj and Pos. Together they check the encounter's start, enemy damage and death, the
 * dog's chase and leap, the blob's shooting and fleeing, and projectile hits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : Play
{
    [Fact]
    public void Encounter_SpawnsCountsAndFightsOnce()
    {
        var status = EnterEncounter();
        Assert.Contains("Dog plays Dog spawn", status);
        Assert.Contains("Blob plays Blob spawn", status);
        Assert.Contains("state=Fight", status);
        Assert.Contains("enemies=2", status);
        Assert.Contains("Music snapshot Snapshot 5", status);
        Assert.True(Obj("Dog").activeSelf);

        // Leaving the area and stepping back in must neither spawn the enemies again nor change
        // their count. The trigger object is still there just after, and it is gone once four more
        // seconds have passed.
        status = Run("stick 0 -1", "wait 0.5", "stick 0 1", "wait 0.5", "stick 0 0");
        Assert.DoesNotContain("spawn", status);
        Assert.Contains("enemies=2", status);
        Assert.NotNull(Obj("Enemy Trigger"));
        Run("wait 4");
        Assert.Null(Obj("Enemy Trigger"));
    }

    [Fact]
    public void EnemyHealth_PainDeathAndMusicBack()
    {
        EnterEncounter();
        // The gizmo text holds two spheres: a red one of radius 3 and a yellow one of radius 12.
        // The prefixes match Color.red and Color.yellow as formatted by Color.ToString, with the
        // alpha left out.
        var gizmos = Run("select Dog");
        Assert.Contains("radius 3 RGBA(1.000, 0.000, 0.000", gizmos);
        Assert.Contains("radius 12 RGBA(1.000, 0.920, 0.016", gizmos);
        // One use gives two pain sounds and two drawn lines, so a single press lands two hits. The
        // third hit, half a second later, kills the dog. The dog's object still exists when it
        // dies and is gone after another 0.5 s.
        var shots = Run("grab Gun", "aim Dog", "use");
        Assert.Equal(2, Count(shots, "Dog plays Dog pain"));
        Assert.Equal(2, Count(shots, "DrawLine"));
        shots = Run("wait 0.5", "aim Dog", "use");
        Assert.Contains("Dog plays Dog death", shots);
        Assert.Contains("enemies=1", shots);
        Assert.NotNull(Obj("Dog"));
        Run("wait 0.5");
        Assert.Null(Obj("Dog"));

        // Two uses kill the blob. With both enemies dead, the music goes back to Snapshot 2 within
        // 0.6 s.
        Run("aim Blob", "use", "wait 0.5", "aim Blob", "use");
        Assert.Contains("Music snapshot Snapshot 2", Run("wait 0.6"));
    }

    [Fact]
    public void Dog_HuntsLeapsAtThePlayerBitesOnceAndScatters()
    {
        EnterEncounter();
        var agent = Obj("Dog").GetComponent<NavMeshAgent>();
        // At the agent's default speed of 3.5, half a second covers 3.5 × 0.5 = 1.75, so the dog
        // must close more than 1.5 of the distance.
        float distance = (Pos("Dog") - Pos("Player")).magnitude;
        var bites = Run("wait 0.5");
        Assert.True((Pos("Dog") - Pos("Player")).magnitude < distance - 1.5f);
        // The loop steps at most 50 frames of 0.02 s (one second in all), stopping as soon as the
        // agent's speed reaches 15, the leap. The leap's destination must lie within 1 of the
        // player.
        for (int frame = 0; frame < 50 && agent.speed < 15; frame++) bites += Run("wait 0.02");
        Assert.True((agent.destination - Pos("Player")).magnitude < 1);
        bites += Run("wait 0.3");
        Assert.Equal(1, Count(bites, "Dog plays Dog attack"));
        Assert.Contains("HEALTH: 85", bites);
        // A positive dot product means the new destination lies on the far side of the dog from
        // the player, so the dog is moving away after its single bite, which took 15 health.
        Assert.True(Vector3.Dot(agent.destination - Pos("Dog"), Pos("Dog") - Pos("Player")) > 0);
        // For the next 1.3 s there is no second bite, and the speed is back to the default 3.5.
        Assert.Equal(0, Count(Run("wait 1.3"), "Dog plays Dog attack"));
        Assert.Equal(3.5f, agent.speed);
    }

    [Fact]
    public void Blob_ShootsOncePerCooldown_FleesAndFacesThePlayer()
    {
        EnterEncounter();
        Assert.True(Obj("Blob/Body").GetComponent<Animator>().GetBool("Shoot"));
        // The first projectile exists right after the encounter starts. After 1.5 s it is still
        // the only one. By 3.1 s it is gone and a new one has been fired.
        var first = Obj("Projectile(Clone)");
        Run("wait 1.5");
        Assert.True(Pos("Blob").z < 23);
        Assert.Single(Engine.Live(false), o => o.name == "Projectile(Clone)");
        Assert.NotNull(first);
        Run("wait 1.6");
        Assert.True(first == null);
        Assert.NotNull(Obj("Projectile(Clone)"));
        var toPlayer = (Pos("Player") - Pos("Blob")).normalized;
        // A dot product above 0.99 between unit vectors means the blob faces within about 8
        // degrees of the player.
        Assert.True(Vector3.Dot(Obj("Blob").transform.forward, toPlayer) > 0.99f);

        Run("stick 0 1", "wait 2");
        var away = Pos("Blob") - Pos("Player");
        // Once the player walks toward the blob, its destination must point away from the player.
        Assert.True(Vector3.Dot(Obj("Blob").GetComponent<NavMeshAgent>().destination - Pos("Blob"), away) > 0);
    }

    [Fact]
    public void EnemyProjectile_HurtsThePlayerAndGoes()
    {
        EnterEncounter();
        // Within 0.4 s a projectile hits, taking 5 health and playing its splat. It stays for
        // about one more second and is gone before the second.
        var hit = Run("wait 0.4");
        Assert.Contains("HEALTH: 95", hit);
        Assert.Contains("Projectile(Clone) plays splat", hit);
        Run("wait 1");
        Assert.NotNull(Obj("Projectile(Clone)"));
        Run("wait 1");
        Assert.Null(Obj("Projectile(Clone)"));
    }
}

/*
 * Tests a grenade's blast, knockback, kill count and zombie pooling, plus gore pieces, Gravity and
 * MovePlayer, each on the clean scene that SceneTest gives. The grenade tests either build a whole
 * level with LevelScene.Build or place bare zombies made by the Zombie helper, then throw the
 * grenade. The clock is advanced with Simulation.Run and Simulation.Step before anything timed is
 * checked.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests : SceneTest
{
    /// <summary>
    /// Builds the smallest object the grenade is expected to hit: layer 14, an optional Rigidbody,
    /// a Collider and a health component; the sparing test takes these away one at a time.
    /// </summary>
    static GameObject Zombie(Vector3 at, bool withBody = true)
    {
        GameObject zombie = new GameObject("Zombie") { layer = 14 };
        zombie.transform.position = at;
        if (withBody)
            zombie.AddComponent<Rigidbody>();
        zombie.AddComponent<Collider>();
        zombie.AddComponent<BPHealthZpmbie>();
        return zombie;
    }

    [Fact]
    public void AGrenadeKillsAPooledZombieThatTheLevelCounts()
    {
        LevelScene scene = LevelScene.Build(typeof(OfficeAssault), 1);
        // After 1.2 s the first wave has spawned, so enemiesList[0] exists.
        Simulation.Run(1.2f);
        GameObject zombie = scene.level.enemiesList[0];
        // The blast goes off 2 units on +x of the zombie, so knockback should give it a negative x
        // velocity.
        Vector3 at = zombie.transform.position + new Vector3(2, 0, 0);

        GameObject grenade = LevelScene.ThrowGrenade(scene.explosion, at);

        // Unity's bool conversion is false for a destroyed object, so the grenade is expected to
        // be gone once it explodes.
        Assert.False(grenade);
        Assert.Equal(at, GameObject.Find("Explosion").transform.position);
        Assert.False(zombie.activeSelf);
        Assert.True(zombie.GetComponent<Rigidbody>().velocity.x < 0); // pushed away from the blast
        Assert.Equal(1, scene.level.kills);
        Assert.Equal("Kills: 1/5", GameObject.Find("killsit").GetComponent<Text>().text);
        // The wave had two zombies, and the killed one must have left the list.
        Assert.Single(scene.level.enemiesList);

        // Back in the pool, it is handed out again, whole.
        GameObject again = ObjectPoolController.Instance.GiveZombie(Vector3.zero, Quaternion.identity, zombie.name == "Zombie0" ? 0 : 1);
        Assert.Same(zombie, again);
        Assert.True(again.activeSelf);
        Assert.Equal(6, again.GetComponent<BPHealthZpmbie>().health);
    }

    [Fact]
    public void AGrenadeSparesWhatIsNotAZombieInRange()
    {
        // Each zombie breaks one condition: a layer other than 14, the WormHead tag, no Rigidbody,
        // or a distance of 7 units, beyond the range that hit at 2.
        GameObject otherLayer = Zombie(new Vector3(1, 0, 0));
        otherLayer.layer = 0;
        GameObject wormHead = Zombie(new Vector3(0, 0, 1));
        wormHead.tag = "WormHead";
        GameObject noBody = Zombie(new Vector3(-1, 0, 0), false);
        GameObject outOfRange = Zombie(new Vector3(7, 0, 0));

        LevelScene.ThrowGrenade(GameObject.Prefab("Explosion"), Vector3.zero);

        foreach (GameObject spared in new[] { otherLayer, wormHead, noBody, outOfRange })
        {
            Assert.True(spared.activeSelf);
            Assert.Equal(6, spared.GetComponent<BPHealthZpmbie>().health);
            // noBody has no Rigidbody, so ?. yields null and ?? puts in zero, letting one assert
            // cover all four.
            Assert.Equal(Vector3.zero, spared.GetComponent<Rigidbody>()?.velocity ?? Vector3.zero);
        }
    }

    [Fact]
    public void AZombieHitOnSeveralCollidersDiesOnce()
    {
        GameObject zombie = Zombie(Vector3.zero);
        // A second collider on the same layer, as a child, means the blast finds the zombie twice,
        // yet EnemyRemoved must fire only once.
        GameObject arm = new GameObject("Arm") { layer = 14 };
        arm.transform.parent = zombie.transform;
        arm.AddComponent<Collider>();
        int deaths = 0;
        System.Action<RelayEvents.CurrentEvent, Transform, int> count = (e, t, killer) => deaths++;
        RelayEvents.EnemyRemoved += count;

        LevelScene.ThrowGrenade(GameObject.Prefab("Explosion"), Vector3.zero);
        // The handler is taken off the static event at once, so it counts only this throw.
        RelayEvents.EnemyRemoved -= count;

        Assert.Equal(1, deaths);
        Assert.False(zombie.activeSelf);
    }

    [Fact]
    public void AGorePieceIsThrownOnEnableAndPutBackOnDisable()
    {
        GameObject body = new GameObject("Body");
        body.transform.position = new Vector3(5, 0, 0);
        GameObject piece = new GameObject("Piece");
        piece.transform.parent = body.transform;
        // The piece is inactive while its components are added, so the throw happens at
        // SetActive(true) with force already 4, not with the default force.
        piece.SetActive(false);
        Rigidbody rb = piece.AddComponent<Rigidbody>();
        piece.AddComponent<GoreThrow>().force = 4;

        piece.SetActive(true);
        // With an identity rotation, forward is (0,0,1), so the expected velocity is (0,2,4).
        Vector3 expected = piece.transform.forward * 4 + Vector3.up * 2;
        Assert.True((rb.velocity - expected).sqrMagnitude < 1e-6f);
        Simulation.Run(0.5f);
        Assert.True((piece.transform.position - body.transform.position).sqrMagnitude > 1);

        piece.SetActive(false);
        Assert.Equal(body.transform.position, piece.transform.position);
        Assert.Equal(Quaternion.identity, piece.transform.rotation);
    }

    [Fact]
    public void GravityPullsTheControllerDownFasterEachStep()
    {
        GameObject body = new GameObject("Body");
        body.AddComponent<CharacterController>();
        body.AddComponent<Gravity>().gravityForce = 0.1f;

        // Velocity grows by gravityForce each step: 0.1 down after one step, then 0.2 more, for a
        // total of 0.3.
        Simulation.Step();
        Assert.Equal(-0.1f, body.transform.position.y, 4);
        Simulation.Step();
        Assert.Equal(-0.3f, body.transform.position.y, 4);
    }

    [Fact]
    public void MovePlayerPushesForwardAndTracksWaypoints()
    {
        GameObject walker = new GameObject("Walker");
        walker.transform.rotation = Quaternion.AngleAxis(90, Vector3.up); // facing +x
        Rigidbody rb = walker.AddComponent<Rigidbody>();
        MovePlayer move = walker.AddComponent<MovePlayer>();
        move.speed = 2;
        move.waypointRadius = 4;
        move._waypoints = new Transform[3];
        for (int i = 0; i < 3; i++)
            move._waypoints[i] = new GameObject("Waypoint" + i).transform;
        // This is within waypointRadius 4, so it counts as reached.
        move._waypoints[0].position = new Vector3(0, 10, 1); // 1 unit away on XZ, whatever its height
        move._waypoints[1].position = new Vector3(1, 0, 0);
        // currentWaypoint is private, so it is read through reflection.
        FieldInfo current = typeof(MovePlayer).GetField("currentWaypoint", BindingFlags.NonPublic | BindingFlags.Instance);

        Simulation.Step();
        // 0.04 = speed 2 × a 0.02 s step.
        Assert.Equal(0.04f, rb.velocity.x, 4); // speed over one physics step

        // Waypoint 0 is reached, so the index moves to 1; waypoint 1, 1 unit away, is also in
        // range for the next call.
        move.TrackWaypoints();
        Assert.Equal(1, current.GetValue(move));
        move._waypoints[2].position = new Vector3(0, 0, 1);
        move.TrackWaypoints(); // the last waypoint is visited too
        Assert.Equal(2, current.GetValue(move));
        move.TrackWaypoints(); // then it wraps to 0
        Assert.Equal(0, current.GetValue(move));
    }
}

/*
 * Plays OfficeAssault, m1d2 and GroupLevel on the simulated clock and checks spawn money, spawn
 * places, kill and escape labels, game over, completion and the saved FirstMonthCompleted value.
 * PlayToTheEnd drives a level forward by grenading each zombie the frame it spawns.
 * KeepOnlyNearPoints and a faraway friend test how spawn points are chosen by distance. GroupLevel
 * routes every spawn through SetSpawnPoint or DeSetSpawnPoint, so tests can check group locations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    // A level script of the test's own: each spawn step comes at the group location it names, or at
    // the Respawn points once grouped is off.
    public class GroupLevel : LEVELCNTRL
    {
        /// <summary>
        /// At -1 the location is chosen by range: in the tests below, the 50-unit point is taken,
        /// or the only point there is when none is in range.
        /// </summary>
        public int group = -1;
        public bool grouped = true;

        public override void Start()
        {
            base.Start();
            // Set after base.Start, so whatever the base assigned is replaced by a single entry.
            moneyGivers = new int[1];
        }

        protected override void ManageEnemies()
        {
            // Each ManageEnemies call picks the spawn mode, refreshes the suitable locations and
            // starts one CreateEnemy coroutine.
            if (grouped)
                SetSpawnPoint(group);
            else
                DeSetSpawnPoint();
            GetSuitableLocs();
            StartCoroutine(CreateEnemy(0, 0));
        }
    }

    static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static GameObject Point(float x, float z)
    {
        GameObject point = new GameObject("Point");
        point.transform.position = new Vector3(x, 0, z);
        return point;
    }

    // Plays until "Level Completed" shows, throwing a grenade at each zombie the frame it comes,
    // and gives each spawn's zombie, money and place.
    static List<(string name, int money, Vector3 at)> PlayToTheEnd(LevelScene scene)
    {
        List<(string, int, Vector3)> spawns = new List<(string, int, Vector3)>();
        do
        {
            Simulation.Step();
            // The list is copied because a grenade kill removes the zombie from enemiesList during
            // the loop.
            foreach (GameObject zombie in scene.level.enemiesList.ToArray())
            {
                spawns.Add((zombie.name, zombie.GetComponent<AIScript>().giveMoney, zombie.transform.position));
                LevelScene.ThrowGrenade(scene.explosion, zombie.transform.position);
            }
        } while (scene.level.waveTxt.text != "Level Completed" && Time.time < 60);
        return spawns;
    }

    // Leaves only the Respawn points 5 and 12 units from the player, both nearer than the levels allow.
    static void KeepOnlyNearPoints()
    {
        foreach (GameObject point in GameObject.FindGameObjectsWithTag("Respawn"))
            point.SetActive(point.name == "Respawn0" || point.name == "Respawn1");
    }

    [Fact]
    public void OfficeAssaultPlaysToTheEnd()
    {
        // The second argument acts as the day: "Day 3" is shown and 3 is saved on completion.
        LevelScene scene = LevelScene.Build(typeof(OfficeAssault), 3);
        Simulation.Step();
        Assert.Equal("Day 3", scene.level.waveTxt.text);
        Assert.Equal("Kills: 0/5", Label("killsit"));

        var spawns = PlayToTheEnd(scene);

        Assert.Equal(new[] { 0, 0, 10, 0, 10 }, spawns.Select(s => s.money));
        // A squared distance over 400 means more than 20 units away.
        Assert.All(spawns, s => Assert.True(s.at.sqrMagnitude > 400)); // the player is at the origin
        // The radar has registered five enemies, as many as spawned.
        Assert.Equal(5, Radar.Instance.enemies.Count);
        Assert.Equal("Kills: 5/5", Label("killsit"));
        Assert.True(scene.gm.levelCompleted);
        Assert.Equal(3, PlayerPrefs.GetInt("FirstMonthCompleted"));
    }

    [Fact]
    public void M1d2PlaysToTheEndWithTopUps()
    {
        LevelScene scene = LevelScene.Build(typeof(m1d2), 4);

        var spawns = PlayToTheEnd(scene);

        // Spawns 1, 3, 6 and 8 drop money. In the order they come, each stage's two top-ups arrive
        // before its second zombie: 0, 2, 3, 1, then 4, 6, 7, 5, then 8.
        Assert.Equal(new[] { 0, 0, 10, 10, 0, 10, 0, 0, 10 }, spawns.Select(s => s.money));
        // Either zombie kind may make the last spawn.
        Assert.Contains(spawns[8].name, new[] { "Zombie3", "Zombie4" });
        Assert.Equal("Kills: 9/9", Label("killsit"));
        Assert.True(scene.gm.levelCompleted);
        Assert.Equal(4, PlayerPrefs.GetInt("FirstMonthCompleted"));
    }

    [Fact]
    public void AnEscapeLosesTheLevelForGood()
    {
        LevelScene scene = LevelScene.Build(typeof(OfficeAssault), 3);
        Simulation.Run(1.2f);
        GameObject zombie = scene.level.enemiesList[0];

        // The second argument of civEscNumb is maxEscapes (see "1/5" below), so here one escape
        // against 0 allowed ends the game.
        RelayEvents.RelayEnemyRemoved(RelayEvents.CurrentEvent.EnemyEscaped, zombie.transform, 0);

        Assert.DoesNotContain(zombie, scene.level.enemiesList);
        Assert.Equal("1/0", Label("civEscNumb"));
        Assert.True(scene.gm.gameover);

        // With game over set, the level never completes and the value is never written.
        PlayToTheEnd(scene);
        Assert.False(scene.gm.levelCompleted);
        Assert.False(PlayerPrefs.HasKey("FirstMonthCompleted"));
    }

    [Fact]
    public void CivilianDeathsLoseTheLevel()
    {
        LevelScene scene = LevelScene.Build(typeof(m1d2), 1);
        Simulation.Step();
        Transform civilian = GameObject.Find("Civilian0").transform;

        RelayEvents.RelayCivilianDied(civilian);
        Assert.False(scene.gm.gameover);
        RelayEvents.RelayCivilianDied(civilian); // three civilians: the second death ends it
        Assert.True(scene.gm.gameover);
    }

    [Fact]
    public void AnAllowedEscapeShowsTheStageBanner()
    {
        LevelScene scene = LevelScene.Build(typeof(OfficeAssault), 1);
        Simulation.Step();
        // Set after the first Step; 5 keeps a single escape within the limit.
        scene.level.maxEscapes = 5;
        Text banner = GameObject.Find("stagetxt").GetComponent<Text>();
        Simulation.Run(1.2f);
        // One zombie of the wave is killed and the other escapes below, which ends stage 1. The
        // banner text appears 2.0 s after the escape, the next wave at 5 s and the banner hides by
        // 6 s.
        LevelScene.ThrowGrenade(scene.explosion, scene.level.enemiesList[0].transform.position);

        RelayEvents.RelayEnemyRemoved(RelayEvents.CurrentEvent.EnemyEscaped, scene.level.enemiesList[0].transform, 0);
        Assert.Equal("1/5", Label("civEscNumb"));
        Simulation.Run(1.9f);
        Assert.Null(banner.text);
        Simulation.Run(0.1f);
        Assert.True(banner.gameObject.activeSelf);
        Assert.Equal("STAGE 1 COMPLETED", banner.text);
        Simulation.Run(2.9f);
        Assert.Equal(0, scene.level.enemiesNumb);
        Simulation.Run(0.1f);
        Assert.Equal(2, scene.level.enemiesNumb); // the next wave, at 5 s
        Simulation.Run(1);
        Assert.False(banner.gameObject.activeSelf);
        Assert.Equal("Round 1", Label("round"));
    }

    [Fact]
    public void GroupSpawnsComeAroundTheGroupLocation()
    {
        GroupLevel level = (GroupLevel)LevelScene.Build(typeof(GroupLevel), 1).level;
        // It starts hidden so that a grouped spawn can be seen to show it.
        level.wpSet = new GameObject("Waypoints");
        level.wpSet.SetActive(false);
        // Only the second is between 30 and about 77.5 units from the player.
        level.grouplocs = new[] { Point(0, 10), Point(50, 0), Point(0, -100) };
        Simulation.Step();

        level.FriendSetEnemies();
        Simulation.Step();
        Assert.True(level.wpSet.activeSelf);
        Assert.Equal(new Vector3(50, 0, 0), level.wpSet.transform.position);
        Vector3 offset = level.enemiesList[0].transform.position - new Vector3(50, 0, 0);
        // Spawns sit 1 unit above the location and within ±3 on x and z.
        Assert.Equal(1, offset.y);
        Assert.InRange(offset.x, -3, 3);
        Assert.InRange(offset.z, -3, 3);

        // Group 2 is taken even though it lies 100 units away, out of range. The bound 18 is 3² +
        // 3².
        level.group = 2;
        level.FriendSetEnemies();
        Simulation.Step();
        Assert.Equal(new Vector3(0, 0, -100), level.wpSet.transform.position);
        Assert.InRange((level.enemiesList[1].transform.position - new Vector3(0, 1, -100)).sqrMagnitude, 0, 18);

        // DeSetSpawnPoint hides wpSet, and the spawn lands exactly on a Respawn point.
        level.grouped = false;
        level.FriendSetEnemies();
        Simulation.Step();
        Assert.False(level.wpSet.activeSelf);
        Assert.Contains(level.enemiesList[2].transform.position,
            GameObject.FindGameObjectsWithTag("Respawn").Select(p => p.transform.position));
    }

    [Fact]
    public void GroupSpawnsNeedWpSetAndTakeAnyLocationWhenNoneIsInRange()
    {
        GroupLevel level = (GroupLevel)LevelScene.Build(typeof(GroupLevel), 1).level;
        level.grouplocs = new[] { Point(0, 10) };
        Simulation.Step();

        // Without a wpSet, a grouped spawn falls back to the Respawn points.
        level.FriendSetEnemies();
        Simulation.Step();
        Assert.Contains(level.enemiesList[0].transform.position,
            GameObject.FindGameObjectsWithTag("Respawn").Select(p => p.transform.position));

        level.wpSet = new GameObject("Waypoints");
        // With wpSet set, the 10-unit location is used although none is in range, and wpSet moves
        // there without a Step.
        level.FriendSetEnemies();
        Assert.Equal(new Vector3(0, 0, 10), level.wpSet.transform.position);
    }

    [Fact]
    public void AnAllySpawnsEnemiesAwayFromItselfAndNotOnThePlayer()
    {
        LevelScene scene = LevelScene.Build(typeof(m1d2), 1);
        KeepOnlyNearPoints();
        Transform friend = new GameObject("Friend").transform;
        friend.position = new Vector3(0, 0, -100);
        scene.level.friends = new[] { friend };
        Simulation.Step();

        scene.level.FriendSetEnemies(); // the ally's call tops the wave up
        Simulation.Run(1.2f);

        // Respawn0, 5 units from the player, is too near; Respawn1, 12 units, is far enough beside an ally.
        Assert.Equal(3, scene.level.enemiesList.Count);
        Assert.All(scene.level.enemiesList, z => Assert.Equal(GameObject.Find("Respawn1").transform.position, z.transform.position));
    }

    [Fact]
    public void SpawnsFallBackToTheFirstPointWhenNoneIsFarEnough()
    {
        LevelScene scene = LevelScene.Build(typeof(OfficeAssault), 1);
        KeepOnlyNearPoints();
        Simulation.Run(1.2f);

        // Neither point is far enough and no friend is set, so both spawns land on the first
        // point, Respawn0.
        Assert.Equal(2, scene.level.enemiesList.Count);
        Assert.All(scene.level.enemiesList, z => Assert.Equal(GameObject.Find("Respawn0").transform.position, z.transform.position));
    }

    [Fact]
    public void TopUpsStopAtPhaseFinal()
    {
        LevelScene scene = LevelScene.Build(typeof(m1d2), 1);
        Simulation.Step();

        for (int i = 0; i < 3; i++)
            scene.level.FriendSetEnemies();

        Assert.Equal(4, scene.level.enemiesNumb); // 2 and at most 2 top-ups
    }

    [Theory]
    [InlineData(2, 3)]
    [InlineData(5, 5)]
    public void FirstMonthCompletedKeepsTheHighestDay(int before, int after)
    {
        // The saved value keeps the higher day: 2 becomes 3, but 5 stays 5.
        PlayerPrefs.SetInt("FirstMonthCompleted", before);
        LevelScene scene = LevelScene.Build(typeof(OfficeAssault), 3);

        PlayToTheEnd(scene);

        Assert.Equal(after, PlayerPrefs.GetInt("FirstMonthCompleted"));
    }
}

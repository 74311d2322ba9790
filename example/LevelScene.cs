// The host's part, which Unity does in the game: builds one level's objects as its scene would hold
// them and plays its frames as the player would, throwing a grenade at each zombie that comes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelScene
{
    public LEVELCNTRL level;
    public GameManager gm;
    public Transform player;
    public GameObject explosion;
    readonly List<Text> labels = new List<Text>();
    readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    // curLevel is the day, as the game's menu sets it.
    public static LevelScene Build(Type levelType, int curLevel)
    {
        PlayerPrefs.SetInt("curLevel", curLevel);
        LevelScene scene = new LevelScene();
        scene.player = new GameObject("Player").transform;
        foreach (string name in new[] { "killsit", "civEscNumb", "stagetxt", "round" })
            scene.labels.Add(new GameObject(name).AddComponent<Text>());
        GameObject waveObj = new GameObject("wave");
        waveObj.AddComponent<TextMeshProUGUI>();
        new GameObject("TREES");
        // The levels keep spawns 20 units or more from the player, so the first two points are left out.
        float[] distances = { 5, 12, 30, 45, 60, 75 };
        for (int i = 0; i < distances.Length; i++)
        {
            GameObject point = new GameObject("Respawn" + i) { tag = "Respawn" };
            point.transform.position = Quaternion.AngleAxis(60 * i, Vector3.up) * Vector3.forward * distances[i];
        }
        ObjectPoolController pool = new GameObject("Pool").AddComponent<ObjectPoolController>();
        pool.zombies = new GameObject[5];
        for (int type = 0; type < pool.zombies.Length; type++)
        {
            GameObject zombie = GameObject.Prefab("Zombie" + type);
            zombie.layer = 14;
            zombie.AddComponent<Rigidbody>();
            zombie.AddComponent<Collider>();
            zombie.AddComponent<AIScript>();
            zombie.AddComponent<BPHealthZpmbie>();
            pool.zombies[type] = zombie;
        }
        new GameObject("Radar").AddComponent<Radar>();
        scene.explosion = GameObject.Prefab("Explosion");

        GameObject levelObj = new GameObject("Level");
        scene.gm = levelObj.AddComponent<GameManager>();
        CivilianMngr civilians = levelObj.AddComponent<CivilianMngr>();
        for (int i = 0; i < 3; i++)
            civilians._targets.Add(new GameObject("Civilian" + i).transform);
        scene.level = (LEVELCNTRL)levelObj.AddComponent(levelType);
        scene.level.player = scene.player;
        scene.level.waveObj = waveObj;
        return scene;
    }

    public static GameObject ThrowGrenade(GameObject explosion, Vector3 at)
    {
        GrenadeExp grenade = new GameObject("Grenade").AddComponent<GrenadeExp>();
        grenade.explosion = explosion;
        grenade.transform.position = at;
        grenade.Explode();
        return grenade.gameObject;
    }

    // Plays until the level is won or lost, or maxSeconds have gone, printing each label as it
    // changes; the player throws a grenade each second at the oldest zombie. True when won.
    public bool Play(float maxSeconds = 600)
    {
        while (!gm.gameover && !gm.levelCompleted && Time.time < maxSeconds)
        {
            Simulation.Step();
            if (Time.frameCount % 50 == 0 && level.enemiesList.Count > 0)
                ThrowGrenade(explosion, level.enemiesList[0].transform.position);
            foreach (Text label in labels)
                Show(label.gameObject.name, label.text);
            Show("wave", level.waveTxt.text);
        }
        return gm.levelCompleted;
    }

    void Show(string name, string text)
    {
        if (text == null || (shown.TryGetValue(name, out string was) && was == text))
            return;
        shown[name] = text;
        Console.WriteLine($"{Time.time,6:0.00}s {name}: {text}");
    }
}

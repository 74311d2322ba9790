using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the enemies the level spawns so that they can be shown on the radar.
/// </summary>
public class Radar : MonoBehaviour
{
    public static Radar Instance;
    public List<GameObject> enemies;

    void Awake()
    {
        Instance = this;
    }

    public void GotNewEnemy(GameObject enemy)
    {
        enemies.Add(enemy);
    }
}

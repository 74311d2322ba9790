using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out zombies, reusing the inactive (dead) ones before making new copies of the prefabs.
/// </summary>
public class ObjectPoolController : MonoBehaviour
{
    public static ObjectPoolController Instance;
    public GameObject[] zombies; // one prefab for each zombie type
    Dictionary<int, List<GameObject>> pool = new Dictionary<int, List<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject GiveZombie(Vector3 position, Quaternion rotation, int type)
    {
        if (!pool.ContainsKey(type))
            pool[type] = new List<GameObject>();
        GameObject zombie = pool[type].Find(z => !z.activeSelf);
        if (zombie == null)
        {
            zombie = Instantiate(zombies[type], position, rotation);
            pool[type].Add(zombie);
        }
        zombie.transform.position = position;
        zombie.transform.rotation = rotation;
        zombie.SetActive(true);
        return zombie;
    }
}

/*
 * Holds an enemy prefab and a waypoint index. PlaceEnemies spawns seven copies only when
 * placeEnemies is true, and Start sets it to false.
 */
using UnityEngine;

public class MapData : MonoBehaviour
{
    public GameObject enemy;
    [HideInInspector]
    public int currentWaypoint;
    bool placeEnemies;
    void Start()
    {
        placeEnemies = false;
    }
    void Update()
    {

    }
    public void UpdateWapoint()
    {

    }

    void PlaceEnemies()
    {
        if(placeEnemies)
        {
            for (int i = 0; i<7; i++)
            {
                  // nm sets both X and Z, so the spawns lie on a line: X from 100 to 359, and Z
                  // 670 higher.
                  int nm = Random.Range(100, 360);
                Instantiate(enemy, new Vector3(nm, 2, nm + 670), Quaternion.identity);
            }
        }
      
    }
}

/*
 * Component with an empty Awake and an empty Update; it holds no state.
 */
using UnityEngine;

public class MapDataE1M2 : MonoBehaviour
{
    void Awake()
    {
        
    }


    void Update()
    {
        
    }
}

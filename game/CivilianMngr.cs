using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits beside the GameManager and holds the civilians of the level.
/// </summary>
public class CivilianMngr : MonoBehaviour
{
    public List<Transform> _targets; // the civilians' transforms
}

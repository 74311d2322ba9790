using UnityEngine;

/// <summary>
/// Zombies and civilians announce what befell them here, and the level controller listens.
/// </summary>
public static class RelayEvents
{
    public enum CurrentEvent { EnemyDied, EnemyEscaped }

    public static event System.Action<CurrentEvent, Transform, int> EnemyRemoved;
    public static event System.Action<Transform> CivilianDied;

    // t is the enemy's root transform; killer says who killed it.
    public static void RelayEnemyRemoved(CurrentEvent currEvent, Transform t, int killer)
    {
        EnemyRemoved?.Invoke(currEvent, t, killer);
    }

    public static void RelayCivilianDied(Transform t)
    {
        CivilianDied?.Invoke(t);
    }
}

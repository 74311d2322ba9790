using UnityEngine;

/// <summary>
/// A zombie's health, on its root object. At zero the zombie dies once, is relayed as EnemyDied and
/// goes inactive, back to the pool.
/// </summary>
public class BPHealthZpmbie : MonoBehaviour
{
    public float fullHealth = 6;
    [HideInInspector]
    public float health;
    bool dead;

    void OnEnable()
    {
        health = fullHealth;
        dead = false;
    }

    public void DecreaseHealth(float damage, Transform part, float force, Vector3 direction, int killer)
    {
        if (dead)
            return; // later hits on a dead zombie count for nothing
        health -= damage;
        if (health <= 0)
        {
            dead = true;
            RelayEvents.RelayEnemyRemoved(RelayEvents.CurrentEvent.EnemyDied, transform.root, killer);
            gameObject.SetActive(false);
        }
    }
}

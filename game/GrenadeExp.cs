/*
 * Explode spawns the explosion effect, then damages and pushes each collider within expRad that
 * has a rigidbody, is on layer 14 and is not tagged WormHead, and finally destroys the grenade.
 */
using UnityEngine;

public class GrenadeExp : MonoBehaviour {

    public GameObject explosion;
    public int time = 10;
    public float expRad = 6f;
    public float expPow = 5000f;
     

    void Start()
    {
    }

    public void Explode()
    {

        Instantiate(explosion, transform.position, Quaternion.identity);
        Collider[] cs = Physics.OverlapSphere(transform.position, expRad);
        foreach (Collider c in cs)
        {
            if (c && c.attachedRigidbody != null && c.gameObject.layer == 14 && !c.transform.CompareTag("WormHead"))
            {
                // Damage goes to the BPHealthZpmbie on the hit collider's root object, with the
                // direction from the grenade to that part.
                c.transform.root.gameObject.GetComponent<BPHealthZpmbie>().DecreaseHealth(6, c.transform, 1.3f, c.transform.position - transform.position, 1);
                if (c.attachedRigidbody)
                {
                    c.attachedRigidbody.AddExplosionForce(expPow, transform.position, expRad, 0.3f);
                }
            }
        }
        Destroy(gameObject);
    }
}

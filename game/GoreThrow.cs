/*
 * On enable, turns the piece to a random angle and launches it with a forward impulse of force
 * plus an upward impulse of force / 2. On disable, resets its pose so it is ready for the next
 * enable.
 */
using UnityEngine;

public class GoreThrow : MonoBehaviour
{
    public float force;
    Rigidbody rb;
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    
    void OnEnable()
    {
        transform.Rotate(transform.up,Random.Range(0,360));
        rb.AddForce(transform.forward * force, ForceMode.Impulse);
        rb.AddForce(transform.up * force / 2, ForceMode.Impulse);
    }

    private void OnDisable()
    {
        transform.localPosition = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }
}

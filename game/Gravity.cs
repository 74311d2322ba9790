/*
 * Moves a CharacterController down on each physics step. moveDirection.y drops by gravityForce
 * every step and nothing resets it, so the step grows, e.g. 0.1, 0.2, 0.3 for gravityForce 0.1.
 */
using UnityEngine;

public class Gravity : MonoBehaviour
{
    public float gravityForce;
    public CharacterController cc;
    Transform _transform;
    Vector3 moveDirection = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        _transform = transform;
        cc = GetComponent<CharacterController>();
    }
    void FixedUpdate()
    {
        Move();
    }
    void Move()
    {
        moveDirection.y -= gravityForce;
        cc.Move(moveDirection);
    }
}

using UnityEngine;

[System.Serializable]
public class MovePlayer : MonoBehaviour
{
    [System.Serializable]
    public class TestTest
    {
        public int p;
        public Color c = Color.white;
    }

    public float speed = 1.0f;

    public Transform[] _waypoints;
    public float waypointRadius;
    private int currentWaypoint;
    private float distance;
    private Transform _transform;

	// Use this for initialization
	void Start ()
    {
        currentWaypoint = 0;
        _transform = transform;
	}

    //We only need X and Z axes for the zombie to find the waypoint, as we don't want the Y axis to interfere.
    public float GetSqrDistXZ(Vector3 a, Vector3 b)
    {
        // a is a copy, so copying b's height into it drops Y from the difference and leaves the
        // caller's vector unchanged.
        a.y = b.y;
        return (a - b).sqrMagnitude;
    }

    void FixedUpdate()
    {

        // AddForce defaults to ForceMode.Force, so speed is a continuous forward push on every
        // physics step, not a velocity.
        _transform.GetComponent<Rigidbody>().AddForce(speed * _transform.forward);

    }

    public void TrackWaypoints()
    {
        distance = GetSqrDistXZ(_waypoints[currentWaypoint].position,_transform.position);

        // This compares a squared distance, so a waypointRadius of 4 means within 2 units.
        if (distance < waypointRadius)
        {
            currentWaypoint++;

            if (currentWaypoint >= _waypoints.Length)
            {
                currentWaypoint = 0;
            }
        }

    }



}

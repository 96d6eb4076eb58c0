/*
 * Spins the object about its local negative Z axis at speed degrees per second on the fixed-step
 * loop.
 */
using UnityEngine;

public class WindFireRotate : MonoBehaviour {
    public float speed;
	// Use this for initialization
	void Start () {
	   
	}

    void FixedUpdate() 
    {
        transform.Rotate(Vector3.back * speed * Time.deltaTime, Space.Self);
    }
}

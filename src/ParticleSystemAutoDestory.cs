using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemAutoDestory : MonoBehaviour {

    // Use this for initialization
    void Start () {
        
        Destroy( gameObject, particleSystem.duration);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    }

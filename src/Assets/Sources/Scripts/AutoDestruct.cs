/*
 * Destroys its object at once when there is no ParticleSystem; otherwise it destroys the particle
 * system's parent once the particles stop playing.
 */
using UnityEngine;

public class AutoDestruct : MonoBehaviour {

	ParticleSystem ps;
	
	void Start () 
	{
		ps = GetComponent<ParticleSystem>();
		if(!ps)
			Destroy(transform.gameObject);
	}

	void Update () 
	{
		if(ps && !ps.isPlaying)
			Destroy(ps.transform.parent.gameObject);
	}
}

/*
 * Starts and stops the happy-moment effects. _init spawns the background, starts both fireworks
 * and spawns a message that is destroyed after 3 s. _stop stops both fireworks, so _init must run
 * first.
 */
using UnityEngine;

public class HappyMomentController : MonoBehaviour {

    public GameObject _background;
    public GameObject _messageHappyMomemts;
    public GameObject _fireworksGo1;
    public GameObject _fireworksGo2;

    private ParticleSystem _firework1;
    private ParticleSystem _firework2;
    
    // Use this for initialization
	void Start () {
	}
    
    // Update is called once per frame
	void Update () {

        
	
	}

    public void _init(Transform _transform)
    {
        // The instance replaces the prefab reference in _background, so a later _init copies this
        // instance.
        _background = (GameObject)Instantiate(_background,
                       new Vector3(0.0f, 0.0f, 95.0f),
                       transform.rotation);

        _firework1 = _fireworksGo1.GetComponent<ParticleSystem>();
        _firework2 = _fireworksGo2.GetComponent<ParticleSystem>();

        _firework1.Play();
        _firework2.Play();
      
        GameObject _messageHappyMoments = (GameObject)Instantiate(_messageHappyMomemts, _transform.position, transform.rotation);
        Destroy(_messageHappyMoments, 3f);
    }

    public void _stop()
    {
        _firework1.Stop();
        _firework2.Stop();
    }
}

/*
 * Applies one random slowdown to the grandparent wheel per hit: a collision-enter arms _enable,
 * Update then calls decSpeed once the wheel's stop property is set, and a 2D collision-exit
 * advances the wheel's bonus index and disarms.
 */
using UnityEngine;
using System;

public class PaleCollision : MonoBehaviour
{
	public bool _enable = false;
    public WheelScripts _wheel;

    private string hitobject;
    private float _speedDec = 0.05f;

    void Awake()
    {
        // The wheel script lives on the pale's grandparent.
        _wheel = this.gameObject.transform.parent.transform.parent.transform.GetComponent<WheelScripts>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (_enable)
        {
            Debug.Log("Star: " + transform.name);
            if (_wheel._Stop)
            {
                decSpeed();
            }

        }
    }

    void decSpeed()
    {
        // The wheel refuses a step that would leave exactly zero speed, so the step shrinks by
        // 0.01 and is retried until accepted.
        _speedDec = UnityEngine.Random.Range(0.025f, 0.05f);

        bool _dec = false;
        while(!_dec)
        {
            _dec = _wheel.decSpeed(_speedDec);

            if (!_dec)
            {
                _speedDec = _speedDec - 0.01f;
            }

        }
        _enable = false;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        _enable = true;
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("triger enter");
    }

    void OnCollisionEnter(Collision coll)
    {
        Debug.Log("ON cOLLI");
        _enable = true;
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        _wheel.setActualBonus();
        _enable = false;
    }
}

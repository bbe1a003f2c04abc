/*
 * Grows or shrinks this object in fixed steps each frame. Setting _show scales it up to exactly 1,
 * and setting _hide scales it down to exactly 0 and sets _isHide. Either one can destroy the
 * object at the end when _destroyObjectAfterAnimation is set.
 */
using UnityEngine;

public class ScaleAimation : MonoBehaviour
{
    public bool _show;
    public bool _hide;
    public bool _destroyObjectAfterAnimation;


    float _scale = 0.05f;
    public float _speed = 1f;
    public bool _isHide;


    // Use this for initialization
    void Start()
    {
        // One step is 0.1 × 1 per frame after this, so a full show from 0 to 1 takes about ten
        // frames.
        _scale = 0.1f;
        _speed = 1f;
        _isHide = false;
    }

    // Update is called once per frame
    void Update()
    {

        // The two flags are checked independently, so if both are set, both animations run in the
        // same frame.
        if (_show)
        {
            _showObject();
        }

        if (_hide)
        {
            _hideObject();
        }

    }


    void _showObject()
    {
        if (transform.localScale.x < 1)
        {
            transform.localScale += new Vector3(_scale * _speed, _scale * _speed, 1f);
        }
        else
        {
            _show = false;
            // Snapping to exactly 1 keeps the x scale from overshooting past the limit.
            transform.localScale = new Vector3(1f, 1f, 1f);

            if (_destroyObjectAfterAnimation)
            {
                _destroyObject();
            }
        }
    }


    void _hideObject()
    {
        if (transform.localScale.x > 0)
        {

            // _isHide clears as soon as a new hide starts, so it is true only after a completed
            // hide.
            if (_isHide)
            {
                _isHide = false;
            }

            transform.localScale -= new Vector3(_scale * _speed, _scale * _speed, 1f);
        }
        else
        {
            _isHide = true;
            _hide = false;
            transform.localScale = new Vector3(0f, 0f, 1f);

            if (_destroyObjectAfterAnimation)
            {
                _destroyObject();
            }
        }
    }


    void _destroyObject()
    {
        Destroy(transform.gameObject);
    }
}

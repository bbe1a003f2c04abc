/*
 * Keeps a sprite at a fixed scale and on top of a balloon object. While the renderer is visible,
 * it rewrites the sprite's scale to (_x, _y, _z) and copies _balloon's position each frame. Start
 * sets _x to 0.39 and _y to 0.41; _z keeps its serialized value unless set through _Z.
 */
using UnityEngine;

public class ScaleControl : MonoBehaviour
{
    public float _x;
    public float _y;
    public float _z;

    public GameObject _balloon;
    private tk2dSprite _sprite;
    private MeshRenderer _renderer;

    // Use this for initialization
    void Start()
    {
        _sprite = transform.GetComponent<tk2dSprite>();
        _renderer = transform.GetComponent<MeshRenderer>();
        _init();
    }

    // Update is called once per frame
    void Update()
    {
        // Hidden sprites are neither rescaled nor moved, so they may lag until shown again.
        if (_renderer.enabled)
        {
            // With the default 0.39 and 0.41, scale.x cannot equal both values, so one of these
            // two checks calls setDefaultScale every visible frame.
            if (_sprite.scale.x != _x)
            {
                setDefaultScale();
            }

            if (_sprite.scale.x != _y)
            {
                setDefaultScale();
            }

            // _balloon is never looked up here, so it must be assigned before the renderer is
            // enabled.
            if (_balloon.transform.position != transform.position)
            {
                transform.position = _balloon.transform.position;
            }
        }
    }

    void setDefaultScale()
    {
        _sprite.scale = new Vector3(_x, _y, _z);
    }

    private void _init()
    {
        _bombScaleControl();
    }

    private void _bombScaleControl()
    {
        _x = 0.39f;
        _y = 0.41f;
    }

    public float _X
    {
        get
        {
            return _x;
        }

        set
        {
            _x = value;
        }
    }

    public float _Y
    {
        get
        {
            return _y;
        }

        set
        {
            _y = value;
        }
    }

    public float _Z
    {
        get
        {
            return _z;
        }

        set
        {
            _z = value;
        }
    }
}

using UnityEngine;

public class ScrollRightScript : MonoBehaviour
{

    public float _offset;
    private MeshRenderer _renderer;
    private Material _material;

    // Use this for initialization
    void Start()
    {
        _renderer = transform.GetComponent<MeshRenderer>();
        // renderer.material gives this object its own material instance, so the scroll leaves
        // other objects using the same material untouched.
        _material = renderer.material;
        _offset = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (_renderer.enabled)
        {
            // Move
            _offset += Time.deltaTime;

            // Set offset
            _material.SetTextureOffset("_MainTex", new Vector2(-_offset, 0));
        }
    }
}

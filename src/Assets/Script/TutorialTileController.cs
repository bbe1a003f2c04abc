/*
 * Controls one tutorial tile's visibility. show resets the sprite, turns the renderer on and plays
 * the animation; Update then restores unit scale once the animation stops. init collects the child
 * sprite, the renderer and the components in Start, so show, hide and setDefault depend on Start
 * having run.
 */
using UnityEngine;

public class TutorialTileController : MonoBehaviour {

    private tk2dSprite _sprite;
    private MeshRenderer _renderer;
    private BoxCollider _collider;
    private Animation _animation;
    private ScaleAimation _scaleAnimation;

    private bool _bHide;
    private bool _bShow;

	void Start () {
        init();
    }

    private void init() {
        _sprite = transform.GetComponentInChildren<tk2dSprite>();
        _renderer = transform.GetComponentInChildren<MeshRenderer>();
        _animation = transform.GetComponent<Animation>();
        _scaleAnimation = transform.GetComponent<ScaleAimation>();
    }

    private void resetTransformScale() {
        transform.localScale = new Vector3(1, 1, 1);
    }

    void Update () {
        if (_bHide) {
            if (!_scaleAnimation._isHide) {
                setDefault();
            }
        }

        if (_bShow) {
            if (!_animation.isPlaying) {
                _bShow = false;
                // Clearing _bShow before the reset means the scale reset happens only once per
                // show call.
                resetTransformScale();
            }
        }
	}

    public void setDefault() {
        _sprite.SetSprite("GamrBoardTutorialTile");
        _renderer.enabled = false;
    }

    public void show() {
        setDefault();

        _renderer.enabled = true;
        _animation.Play();
        _bShow = true;
    }

    public void hide() {
        _renderer.enabled = false;
    }
}

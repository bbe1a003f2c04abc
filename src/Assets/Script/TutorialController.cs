/*
 * Keeps the tutorial tile and balloon references, records each tile's starting position, and shows
 * a blocking quad that pressing B removes once.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

    private bool _isActiveDisableQuad = false;

    public GameObject _disableQuad;
    public GameObject[] _tiles;
    public GameObject[] _tilesTmp;
    public GameObject[] _balloons;
    public Vector3[] _prewTilesPosition;

    float _tilesZ = 52.0f;
    float _balloonsZ = 50.0f;

    void Start() {
    }

    bool press = false;

    void Update() {
        if (Input.GetKey(KeyCode.B) && !press) {
            _hideTutorial();
            press = true;
            return;
        }
    }

    /// <summary>
    /// Must run before _hideTutorial, which reads _tiles.Length. It also snapshots the current tile
    /// positions.
    /// </summary>
    public void intiTutorialData(GameObject[] _tiles, GameObject[] _balloons) {
        this._tiles = _tiles;
        this._balloons = _balloons;

        _savePrewPosition();
    }

    private void _savePrewPosition() {

        // Slots for null tiles keep the zero vector, so indices stay aligned with _tiles.
        this._prewTilesPosition = new Vector3[_tiles.Length];

        for (int i = 0; i < _tiles.Length; i++) {
            if (_tiles[i] != null) {
                _prewTilesPosition[i] = _tiles[i].transform.position;
            }
        }
    }


    public void _showTutotrial() {
        if (!_isActiveDisableQuad) {
        // Replaces the prefab reference with the spawned clone, placed 8 units past the tiles on
        // z. _hideTutorial later destroys that clone.
        _disableQuad = Instantiate(_disableQuad, new Vector3(0, 0, _tilesZ + 8), transform.rotation) as GameObject;
        _isActiveDisableQuad = true;
    }
}

    public void _hideTutorial() {
        if (_tiles.Length <= 0 ) {
            return;
        }
        Destroy(_disableQuad);
    }
}

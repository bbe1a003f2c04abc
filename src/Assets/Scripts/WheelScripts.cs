/*
 * Spins the object around z by _speed degrees each frame while _enable is set; pale collisions
 * call decSpeed to slow it until it disables itself, and setActualBonus to step the selected bonus
 * index.
 */
using UnityEngine;

public class WheelScripts : MonoBehaviour {

	public GameObject _arrow;
	public bool _stop = false;
	public bool _used = false;
	public float _speed=4.2F;
	public bool _enable = true;
	private int _selectedBonus = 0;
	private System.Collections.ArrayList _allPales = new System.Collections.ArrayList();

	private int _BONUS_MOVES;
	private int _BONUS_PIN = 1;
	private int _BONUS_SPECTRUM = 2;
	private int _BONUS_SLINGSHOOT = 3;
	private int _BONUS_WAND = 4;
	private int _BONUS_SHUFFLE = 5;
	private int _BONUS_SCISSORS = 6;
	private int _BONUS_TARGET = 7;
	private int _BONUS_JACPOT = 8;

	void Start () {
		GameObject _pales = transform.FindChild ("Pales").gameObject;
		int _numChildren = _pales.transform.childCount;

		for (int i = 0; i < _numChildren; i++) {
			_allPales.Add(_pales.transform.GetChild(i));
		}

		// The random start speed overrides any inspector value.
		_speed = UnityEngine.Random.Range(3.2f, 5.5f);
	}

	void Update () {
		if (_enable) {
			transform.eulerAngles += new Vector3 (0, 0, _speed);
			Debug.Log ("_enable actualBonus: " + _selectedBonus);
		} else {
			Util.WriteLog ("_disable actualBonus: " + _selectedBonus);
		}
	}

	void getPaleCollision(){
		for (int i = 0; i < _allPales.Count; i++) {
		}
	}

	public void setSpeed(float _speed){
		this._speed = _speed;
	}

	/// <summary>
	/// Subtracts only while the result stays positive; an exact zero is refused with false and no
	/// change, and an overshoot (speed 0.03, step 0.05) stops the spin and leaves speed at -0.02.
	/// </summary>
	public bool decSpeed(float _speed){
		if (this._speed - _speed > 0) {
			this._speed -= _speed;
			return true;
		}
		if (this._speed - _speed == 0) {
			return false;
		}
		_enable = false;
		this._speed -= _speed;

		return true;
	}

	public void incSpeed(float _speed){
		this._speed += _speed;
	}

	public void setActualBonus(){
		// Cycles 0 to 8: after _BONUS_JACPOT (8) the index wraps to 0, the default value of
		// _BONUS_MOVES.
		if (_selectedBonus == _BONUS_JACPOT) {
			_selectedBonus = 0;
		} else {
			_selectedBonus++;
		}
	}

	public bool _Stop
	{
		get { return _stop; }
		set { _stop = value; }
	}

	public bool _Used
	{
		get { return _used; }
		set { _used = value; }
	}
}

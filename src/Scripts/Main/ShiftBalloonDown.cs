using UnityEngine;

public class ShiftBalloonDown : MonoBehaviour
{
    private int _x;
    private int _y;
    private BoardScript _board;

    /// <summary>
    /// Only caches the BoardScript; this class does not use _x or _y.
    /// </summary>
    void Awake()
    {
        _board = GameObject.Find("_GameController#").transform.GetComponent<BoardScript>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

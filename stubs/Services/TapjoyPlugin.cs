// Stand-in for the Tapjoy plugin's component: the game only adds it; it never connects.
using UnityEngine;

public class TapjoyPlugin : MonoBehaviour
{
}

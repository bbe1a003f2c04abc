// Stand-in for the game's Tapjoy wrapper (offer wall, tap points, ads): Tapjoy is never connected, so there are no
// offers, no ads and no Tapjoy currency to report.
using UnityEngine;

public class Tapjoy : MonoBehaviour
{
	public void ReloadTapPoints() { }
	public void ShowSpecialOffers() { }
	public void GetFullScreenAd() { }
	public void GetDailyReward() { }
	public void GetDisplayAd() { }
	public bool IsConnected() { return false; }
}

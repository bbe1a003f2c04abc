/*
 * Holds a bonus level's ID and three rewards, and fills itself from another BonusLevel in Copy.
 */
using UnityEngine;

// prefab for store bonus levels
public class BonusLevel : MonoBehaviour {

	// level ID
	public int 		LevelID;
	// 3 Possible reward
	public RewardData 		Reward1;
	public RewardData 		Reward2;
	public RewardData 		Reward3;

	/// <summary>
	/// Each missing reward slot gets a new child GameObject with a RewardData before values are
	/// copied; the source's three rewards are read directly, so all must be set.
	/// </summary>
	public void Copy(BonusLevel CopyItem) {
		// create components
		LevelID = CopyItem.LevelID;

		if (Reward1 == null) {
			GameObject Reward1Obj = new GameObject("Reward1");
			Reward1Obj.transform.parent =   gameObject.transform;
			Reward1 = Reward1Obj.AddComponent<RewardData>();
		}
		if (Reward2 == null) {
			GameObject Reward2Obj = new GameObject("Reward2");
			Reward2Obj.transform.parent =   gameObject.transform;
			Reward2 = Reward2Obj.AddComponent<RewardData>();
		}
		if (Reward3 == null) {
			GameObject Reward3Obj = new GameObject("Reward3");
			Reward3Obj.transform.parent =   gameObject.transform;
			Reward3 = Reward3Obj.AddComponent<RewardData>();
		}

		Reward1.Copy(CopyItem.Reward1);
		Reward2.Copy(CopyItem.Reward2);
		Reward3.Copy(CopyItem.Reward3);


	}
}

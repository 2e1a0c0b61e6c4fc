using UnityEngine;

public class GameCenterController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The achievement list is set up at launch, before the spawner submits achievements during
		// play.
		AchievementsiOSToAndroidMap.InitAchievementList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

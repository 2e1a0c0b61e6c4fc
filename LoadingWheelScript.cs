using UnityEngine;

/// <summary>
/// Each frame rotates by the current angle, which drops by one per frame and resets to 360 at zero.
/// </summary>
public class LoadingWheelScript : MonoBehaviour {
	float angle = 360;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 0, angle);
		angle -= 1;
		angle = angle <= 0 ? 360 : angle;
	}
}

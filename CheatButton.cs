/*
 * A clicked object that, when its type is AccessSwitch, flips the active state of every object in
 * objectsToAccess. Further toggles are then ignored for 0.3 seconds while Update counts the
 * cooldown down.
 */
using UnityEngine;

public class CheatButton : MonoBehaviour {

	public CheatButtonType cheatType = 0;
	public PlayerController controller;
	public AudioSource soundSource;

	public GameObject[] objectsToAccess;
	float activationCoolDown = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Timers ();
	}

	void OnMouseDown() {
		Activate ();
	}

	#region BUTTON_ACTIONS
	void Activate() {
		if (activationCoolDown <= 0) {
			if(cheatType == CheatButtonType.AccessSwitch) {
				ToggleAccess();
			}
			activationCoolDown = 0.3f;
		}
		// This sits outside the cooldown check, so the sound plays on every click, even one the
		// cooldown swallows.
		soundSource.Play ();
	}

	void ToggleAccess() {
		foreach (GameObject obj in objectsToAccess) {
			obj.SetActive(!obj.activeSelf);
		}
	}
	#endregion

	void Timers() {
		if (activationCoolDown > 0) {
			activationCoolDown -= Time.deltaTime;
		}
	}
}

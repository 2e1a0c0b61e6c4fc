/*
 * Exposes four GameObject slots to the inspector; Start and ShowBanner have empty bodies.
 */
using UnityEngine;

public class AdController : MonoBehaviour {

	public GameObject buttonNoAds;
	public GameObject buttonRestore;
	public GameObject buttonPause;
	public GameObject title;
	// Use this for initialization
	void Start () {

	}

	public void ShowBanner(bool show) {
	}
}

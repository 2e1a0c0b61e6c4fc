/*
 * Initialises the native bridge, waits waitTime seconds of scaled time, then loads the scene named
 * sceneToLoadNext.
 */
using UnityEngine;
using System.Collections;

public class IntroScreen : MonoBehaviour {

	public string sceneToLoadNext = "Game";
	public float  waitTime = 1f;

	void Start () 
	{
		NativeCodeBridge.Init();
		StartCoroutine(LoadNextSceneAfterWait());
	}
	
	/// PRIVATE ///
	IEnumerator LoadNextSceneAfterWait () 
	{
		yield return new WaitForSeconds(waitTime);
		Application.LoadLevel(sceneToLoadNext);
	}
}

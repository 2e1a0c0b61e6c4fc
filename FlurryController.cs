using UnityEngine;

public class FlurryController : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		#if UNITY_IOS
			NativeCodeBridge.Init();
			NativeCodeBridge.InitFlurry();
			NativeCodeBridge.LogFlurryEvent("APP_STARTED"); 
		#endif
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Clicking this message hides it and shows the share button.
 */
using UnityEngine;

public class MessageScreen : MonoBehaviour {

	public GameObject shareButton;

	void OnMouseDown ()
	{
		shareButton.SetActive(true);
		gameObject.SetActive(false);
	}
}

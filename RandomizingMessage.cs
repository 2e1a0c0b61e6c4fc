#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// Randomizing message.
/// </summary>
public class RandomizingMessage : MonoBehaviour 
{

	/// <summary>
	/// The array of messages.
	/// </summary>
	public Sprite[] messages;

	/// <summary>
	/// The current style.
	/// </summary>
	public GUIStyle style;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{}

	/// <summary>
	/// Randomizes the message.
	/// </summary>
	public void RandomizeMessage()
	{
		int i = Random.Range (0, messages.Length);
		
		// This re-rolls until a sprite differs from the one shown. With a single entry the loop is
		// skipped and that entry is set.
		while ( messages.Length > 1 && messages[i] == GetComponent<SpriteRenderer>().sprite )
		{
			i = Random.Range (0, messages.Length);	
		}
		
		GetComponent<SpriteRenderer>().sprite = messages [i];
	}

}

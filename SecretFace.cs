#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// This shows a hidden face when a typed "@" code is detected. Outside the editor and web player it
/// is disabled in Start.
/// </summary>
public class SecretFace : MonoBehaviour 
{

	/// <summary>
	/// The array of different secret faces.
	/// </summary>
	public Sprite[] secretfaces;

	/// <summary>
	/// The string values.
	/// </summary>
	public string[] secretwords; 
	
	/// <summary>
	/// The users input.
	/// </summary>
	public string userInput;

	/// <summary>
	/// The array of words.
	/// </summary>
	private string[] words = new string[] 
	{   	
		"guestface01" , "guestface02" , "guestface03" , "guestface04" , 
		"guestface05" , "guestface06" , "guestface07" , "guestface08" , 
		"guestface09" , "guestface10" , "guestface11" , "guestface12" , 
		"guestface13" , "guestface14" , "guestface15" , "guestface16" , 
		"guestface17" , "guestface18" , "guestface19" , "guestface20" , 
		"guestface21" , "guestface22" , "guestface23" , "guestface24" , 
		"guestface25" , "guestface26" , "guestface27" , "guestface28" , 
		"guestface29" , "guestface30" , "guestface31" , "guestface32" , 
		"guestface33" , "guestface34" , "guestface35" , "guestface36" , 
		"guestface37" , "guestface38" , "guestface39" , "guestface40" , 
		"guestface41" , "guestface42" , "guestface43" , "guestface44" , 
		"guestface45" , "guestface46" , "guestface47" , "guestface48" , 
		"guestface49" , "guestface50" 
	};
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		//Hacky, but works
		if ( !Application.isEditor && !Application.isWebPlayer )
		{
			// Disabling only stops Update; PopulateHeadsArray below still runs.
			this.enabled = false;
		}
		PopulateHeadsArray ();
	}
	
	/// <summary>
	/// This instance is updated every frame.  It waits for the secret keyword to be entered and displays the appropriate face
	/// </summary>
	void Update () 
	{
		// Typed text accumulates across frames and is cleared only on a match.
		userInput += Input.inputString;
		
		for( int headSelect = 0; headSelect < secretwords.Length; headSelect++ )
		{
			// Contains matches the code anywhere in the text, so "xx@guestface07" selects index 6.
			if( userInput.Contains( secretwords[ headSelect ] ) )
			{
				gameObject.GetComponent<SpriteRenderer>().enabled = true;
				gameObject.GetComponent<SpriteRenderer>().sprite = secretfaces[ headSelect ];
				// After clearing, later codes in this loop cannot match in the same frame.
				userInput = string.Empty;
			}
		}
	}
	
	/// <summary>
	/// Populates the heads array.
	/// </summary>
	void PopulateHeadsArray()
	{
		for ( int i = 0; i < words.Length; i++  ) 
		{
			// secretfaces and secretwords need at least 50 entries each. Index i pairs "@" plus
			// words[i] with its sprite.
			secretfaces[ i ] = Resources.Load<Sprite> ( "Secret Faces/" + words[ i ]);
			secretwords[ i ] = "@" + words[ i ];
		}		
	}
}

using UnityEngine;

/// <summary>
/// Holds the highlighted button of each team of buttons; teams[0] is the chosen save slot.
/// </summary>
public class MenuControl : MonoBehaviour {
	public	MainMenu[]	teams	=	new MainMenu[1];
}

/*
 * Applies the saved music volume, if any, to one source at start.
 */
using UnityEngine;

public class WelcomeSound : MonoBehaviour
{
	public AudioSource thisAS;
	
	void Start () 
	{
		if(PlayerPrefs.HasKey("Music_Volume"))
			thisAS.volume=PlayerPrefs.GetFloat("Music_Volume");
	}
}

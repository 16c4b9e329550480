using UnityEngine;

/// <summary>
/// The background music kept across the menu scenes; instance is the one playing.
/// </summary>
public class BgSound : EasySound {
	
	public	static	BgSound	instance;
	
	void	Awake	()	{
		instance	=	this;
	}
}

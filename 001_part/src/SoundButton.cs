using UnityEngine;

/// <summary>
/// 音乐、音效开关。A touch turns the music (isMusic) or the sound effects on or off, saves the
/// volume and applies it; LoadVolume shows the state (frame 0 on, frame 1 off).
/// </summary>
public class SoundButton : MonoBehaviour {
	
	public	bool	isMusic;
	public	MainMenu	mm;
	
	void	onGUIUp	(Touch	touch)	{
		float	volume	=	Volume()	>	0	?	0	:	1;
		if(isMusic)	{
			GameControl.music_Volume	=	volume;
			PlayerPrefs.SetFloat("Music_Volume",	volume);
		}	else	{
			GameControl.audio_Volume	=	volume;
			PlayerPrefs.SetFloat("Sound_Volume",	volume);
		}
		Sounds.UpdateVolume();
		LoadVolume();
	}
	
	public	void	LoadVolume	()	{
		mm.UpdateUV(Volume()	>	0	?	0	:	1);
	}
	
	private	float	Volume	()	{
		return	isMusic	?	GameControl.music_Volume	:	GameControl.audio_Volume;
	}
}

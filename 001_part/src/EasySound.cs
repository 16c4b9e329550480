using UnityEngine;
using System.Collections;

/// <summary>
/// A music source that fades out: StopMusic lowers its volume from MaxVolume to 0 over fadeTime,
/// then stops it.
/// </summary>
public class EasySound : MonoBehaviour {
	
	public	static	float	MaxVolume	=	1;
	
	public	AudioSource	music;
	public	float	fadeTime	=	1f;
	
	public	IEnumerator	StopMusic	()	{
		while(music.volume	>	0)	{
			music.volume	=	Mathf.Max(0,	music.volume	-	MaxVolume	*	Time.deltaTime	/	fadeTime);
			yield return 0;
		}
		music.Stop();
	}
}

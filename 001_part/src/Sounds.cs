/*
 * Keeps static references to effect sources and the music source for global volume control. Init
 * copies the inspector fields into these statics and loads saved volumes, so it must run before
 * the static methods are used. UpdateVolume applies effect and music volumes, and PlaySound plays
 * a temporary copy of a source.
 */
using UnityEngine;
using System.Collections;

public class Sounds : MonoBehaviour
{
	public static AudioSource[] GameSound;
	public AudioSource[] ThisAS;
	
	public static AudioSource music;
	public AudioSource gameMusic;
	
	public void Init()
	{
		if(!music){music=gameMusic;}
		GameSound=ThisAS;
		
		if(PlayerPrefs.HasKey("Music_Volume"))
			GameControl.music_Volume=PlayerPrefs.GetFloat("Music_Volume");
		
		if(PlayerPrefs.HasKey("Sound_Volume"))
			GameControl.audio_Volume=PlayerPrefs.GetFloat("Sound_Volume");
		
		UpdateVolume();
	}

	public static void UpdateVolume()
	{
		//音效
		if(Application.loadedLevelName!="MainGame")
		{
			foreach(AudioSource source in GameSound){ if(source)source.volume=GameControl.audio_Volume; }
		}
		else
		{
			//玩法时做处理
			object[] objs=Object.FindObjectsOfType(typeof(AudioSource));
			foreach(AudioSource source in objs) 
			{ 
				if(source!=music)source.volume=GameControl.audio_Volume; 
			}
		}

		//音乐
		if(music)
		{
			music.volume=GameControl.music_Volume;
			// The music volume also becomes the maximum volume for BgSound and EasySound.
			BgSound.MaxVolume=music.volume;
			EasySound.MaxVolume=music.volume;
		}
	}

	//音效播放
	public void PlaySound(int index)
	{
		AudioSource snd=(AudioSource)Instantiate(GameSound[index]);
		snd.Play();
		// The copy's GameObject is destroyed once its clip length has passed.
		StartCoroutine(AutoDes(snd.clip.length,snd));
	}
	
	public IEnumerator AutoDes(float desTime,AudioSource sound)
	{
		yield return new WaitForSeconds(desTime);
		Destroy(sound.gameObject);
	}
}

/*
 * Creates heroes from prefabs, saves and restores the picked team and which hero stands on which
 * build spot, and swaps hero sprites for end-of-match ones. Both saves use PlayerPrefs under
 * GameControl's mode-specific prefix, as lists ending in '|' that the loader reads while skipping
 * the empty last piece. Loading reads the current map's build spots, so they must exist before it
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
public class HeroControl : MonoBehaviour {
	public GameRef gr;
	public List<HeroAI> heros;
	
	private Vector3 oiginalPos = new Vector3(-10, 1, 0);
	public static int[] allowBuild = new int[5];
		
	/// <summary>
	/// id indexes gr.heroPrfb directly and is passed on to InitHero.
	/// </summary>
	public HeroAI SpawnHero(int id){
		print(id);
		GameObject go = Instantiate(gr.heroPrfb[id], oiginalPos, Quaternion.identity) as GameObject;
		HeroAI hero = go.GetComponent(typeof(HeroAI)) as HeroAI;
		hero.InitHero(id);
		return hero;
	}
	
	public void SaveHeroBuild(){
		string args = string.Empty;
		foreach(int id in GameInit.heros){
			args += id+"|";
		}
		PlayerPrefs.SetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_PickHeros", args);
		
		args = string.Empty;
		// Each occupied spot is saved as spotID,heroID|, e.g. 4,7| for hero 7 on spot 4; empty
		// spots are left out.
		foreach(BuildRef bRef in gr.buildPosByMap[GameControl.mapIndex].GetComponentsInChildren<BuildRef>()){
			if(bRef.thisTB.heroStandOn!=null)
				args += bRef.thisTB.BtnStandForID + "," + bRef.thisTB.heroStandOn.heroPro.heroID + "|";
		}
		PlayerPrefs.SetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_HeroCtr", args);
	}
	
	public void LoadHeroBuild(){
		GameInit.heros.Clear();
		string[] strS = PlayerPrefs.GetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_PickHeros").Split("|"[0]);
		// The trailing '|' leaves an empty last piece that the loop stops before; "3|5|" gives
		// heroes 3 and 5.
		for(int i=0; i<strS.Length-1; i++){
			GameInit.heros.Add(int.Parse(strS[i]));
		}
		// Buttons are filled from index 1, so the first picked hero goes to s_heroBtnObjs[1].
		int j = 1;
		foreach(int id in GameInit.heros){
			gr.heroSpriteManager[id].renderer.material.mainTexture = Resources.Load("Hero/Hero"+id) as Texture2D;
			//Send ID infomation to button and create this hero with this ID
			((Component)gr.s_heroBtnObjs[j]).SendMessage("SetBtnID", id);
			j++;
		}
		
		if(PlayerPrefs.HasKey(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_HeroCtr")){
			string str = PlayerPrefs.GetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_HeroCtr");
			string[] heros = str.Split("|"[0]);
			Dictionary<int,int> dic = new Dictionary<int,int>();
			for(int i=0; i<heros.Length-1; i++){
				string[] temp = heros[i].Split(","[0]);
				print(temp[0]+" "+temp[1]);
				// Dictionary.Add throws if two entries name the same spot.
				dic.Add(int.Parse(temp[0]), int.Parse(temp[1]));
			}
			foreach(BuildRef bRef in gr.buildPosByMap[GameControl.mapIndex].GetComponentsInChildren<BuildRef>()){
				if(dic.ContainsKey(bRef.thisTB.BtnStandForID))
					bRef.ResumeHeroBuild(dic[bRef.thisTB.BtnStandForID]);
			}
		}
		
	}
	
	public void HeroPlayGameOver(bool victory){
		// Starts at 1, so manager 0 is never swapped; each active hero sprite is hidden and its
		// end sprite, textured from Hero/Hero{i}End, is shown.
		for(int i=1; i<gr.heroSpriteManager.Length; i++){
			if(gr.heroSpriteManager[i].gameObject.active){
				gr.heroSpriteManager[i].gameObject.active = false;
				gr.heroEndSpriteManager[i].renderer.material.mainTexture = Resources.Load("Hero/Hero"+i+"End", typeof(Texture2D)) as Texture2D;
				gr.heroEndSpriteManager[i].gameObject.active = true;
			}
		}
		//Play victory or defeat
		foreach(HeroAI hero in gr.heroCtr.heros){
			if(victory) {hero.Victory();}
			else {hero.Defeat();}
		}
	}
}

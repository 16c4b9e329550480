/*
 * Runs a match's per-frame flow: Update pushes pending money changes to the UI, checks whether the
 * level is lost, finished or won, and turns touches into camera panning or build cancelling. Level
 * progress rests on nowLevel, monsterCount, nowLife and isDuringLevel, which this class reads but
 * never advances itself. When a wave is cleared LevelCheck has the monster controller spawn the
 * next one, and at the last level or at zero life it starts the GameOver coroutine. Match state is
 * written to PlayerPrefs under a mode-specific prefix on quit or pause, and deleted once the match
 * ends.
 */
using UnityEngine;
using System.Collections;
using G;
using LitJson;
using System;

public class GameControl : MonoBehaviour {
	/// <summary>
	/// Seconds GameOver waits between the first end music and the result screen.
	/// </summary>
	public const float cWaitForGameOver = 3f;
	public enum GameMode{easy,hard,endless}
	/// <summary>
	/// LevelCheck declares a win only when nowLevel equals this value and no monsters remain.
	/// </summary>
	[System.NonSerialized]
	public int totalLevel = 15;
	[System.NonSerialized]
	public float spawnTime = 2.5f;
	public GameRef gr;
	
	public static float audio_Volume=1;
	public static float music_Volume=1;
	public static int gameSpeed=1;
	public static int mapIndex=1;
	
	[System.NonSerialized]
	public int nowLevel;//当前是第几关
	
	[System.NonSerialized]
	public int monsterCount;
	
	[System.NonSerialized]
	public bool isDuringLevel;//while true, enter new level
	
	[System.NonSerialized]
	public int nowLife;//枪支数、敌人冲入基地数
	
	[System.NonSerialized]
	public int totalMoney;//总金钱
	/// <summary>
	/// Set by ModifyMoney and cleared by UpdateGameUI, so the money display refreshes at most once
	/// per frame however many changes arrive.
	/// </summary>
	public bool moneyChanged;
	
	public static bool isNoSound;
	
	public static bool isWin;
	
	public static GameMode gameMode;
	
	public static int gameStatus;
	
	public static bool isResumed;
	
	void Update () {
	
		//Control game UI
		if(gameStatus==GameStatus.GameOver){
			// Held silent every frame while status is GameOver; GameOver restores the volume from
			// music_Volume when it plays end music.
			gr.overMusic.volume = 0;
		}
		UpdateGameUI();
		//Control game levels
		LevelCheck();
		
		CheckTouch();
	}
	
	/// <summary>
	/// The wave coroutine is started by name on the monster controller, so it runs there rather
	/// than on this object.
	/// </summary>
	public void InitLevel(){
		gameStatus = GameStatus.Playing;
		gr.monsterCtr.StartCoroutine("SpawnMonsters");
	}
	
	/// <summary>
	/// Every branch needs isDuringLevel, and the loss and win branches clear it first so GameOver
	/// starts only once. With totalLevel 15: at nowLevel 14, monsterCount 0 and nowLife 3 another
	/// wave is spawned; at nowLevel 15 with the same counts the match is won. Unless monsterCount
	/// rises or isDuringLevel is cleared, the spawn branch starts the coroutine again next frame.
	/// </summary>
	void LevelCheck(){
		
		if(nowLife<=0 && isDuringLevel){//Lose
			isDuringLevel = false;
			StartCoroutine(GameOver(false));
		}
		else if(nowLevel<totalLevel && isDuringLevel && monsterCount<=0 && nowLife>0){
			gr.monsterCtr.StartCoroutine("SpawnMonsters");
		}
		else if(nowLevel==totalLevel && isDuringLevel && monsterCount<=0 && nowLife>0){
			isDuringLevel = false;
			print("Win");
			StartCoroutine(GameOver(true));
		}
	}
	/// <summary>
	/// Order matters: the save is deleted and unlocks are written before the wait, and the End
	/// status keeps a quit during the wait from saving the match again; isWin is set after it.
	/// </summary>
	public IEnumerator GameOver(bool win){
		//Cancel hero and mine's UI. When quit at some time, this function may not work.
		//So need delete data before isWin is true.
		TouchBuild.CancelBuild();
		gameStatus = GameStatus.End;
		DeleteDataInGame();
		
		//Hero play some animation
		gr.heroCtr.HeroPlayGameOver(win);
		
		bool isUnlockNewArms = false;
		int unlockIndex = 0;
		
		gr.overMusic.volume = music_Volume;
		if(win){
			gr.bgMusic.Stop();
			gr.overMusic.clip = gr.overClips[0];
			gr.overMusic.Play();
			//Save unlock heros
			int addHeroIndex = UnlockHeroByMap();
			// Unlocked heroes are kept as a pipe-separated ID list; nothing is written here unless
			// that list key already exists.
			if(addHeroIndex>0 && PlayerPrefs.HasKey(DataDictionary.gameKey+"_Heros")){
				string heros = PlayerPrefs.GetString(DataDictionary.gameKey+"_Heros");
				// Only IDs not found in the string and no higher than 10 are appended, e.g. "1|2"
				// after winning map 1 becomes "1|2|3".
				if(heros.IndexOf(addHeroIndex.ToString())==-1 && addHeroIndex<=10){
					isUnlockNewArms = true;
					unlockIndex = addHeroIndex;
					heros += "|"+addHeroIndex;
				}
				PlayerPrefs.SetString(DataDictionary.gameKey+"_Heros", heros);
				string[] str = heros.Split('|');
				Debug.Log("Unlocked "+str.Length+" heros in total!");
				// Ten or more list entries unlock achievement 8.
				if(str.Length>=10){UIAchievement.CheckedAndUnlockAchievement(8);}
			}				
			//Save unlock levels.
			int levelIndex = PlayerPrefs.HasKey(DataDictionary.gameKey+"_LevelIndex") ? PlayerPrefs.GetInt(DataDictionary.gameKey+"_LevelIndex") : 1;
			// Map progress only grows: winning map 3 with a stored index of 5 leaves 5; with no
			// key the stored value counts as 1.
			if(GameControl.mapIndex+1 > levelIndex){
				PlayerPrefs.SetInt(DataDictionary.gameKey+"_LevelIndex", GameControl.mapIndex+1);
			}
			print("关卡" + (GameControl.mapIndex+1) + "已解锁。。");
		}
		// This wait uses scaled time, so it stalls while Time.timeScale is 0.
		yield return new WaitForSeconds(cWaitForGameOver);
		
		if(win){
			// Sprite managers are destroyed only on a win, and before unloading so their assets
			// can count as unused.
			Destroy( gr.monSpriteManager[1].gameObject );
			Destroy( gr.monSpriteManager[2].gameObject );
			Destroy( gr.monSpriteManager[3].gameObject );
			Destroy( gr.weaponSpriteManager.gameObject );
		}
		yield return Resources.UnloadUnusedAssets();
		isWin = win;

		gr.bgMusic.Stop();
		gr.overMusic.clip = win?gr.overClips[1]:gr.overClips[2];
		gr.overMusic.Play();
		gr.uiGame.DisableWhenGameOver();
		// A new hero unlock shows that panel in place of the usual result screen.
		if(isUnlockNewArms){
			gr.uiGame.ShowNewArms(unlockIndex);
		}
		else{
			gr.uiGame.GameResult();
		}
	}
	
	/// <summary>
	/// One-finger drags move the camera only while playing with no build selection; the camera is
	/// then pinned to x 0, y 10, with z clamped to -1..1.
	/// </summary>
	public void CheckTouch(){
		//Control camera
		if(Input.touchCount == 1 && gameStatus==GameStatus.Playing && TouchBuild.touchId==-1 && !TouchBuild.target && !TouchBuild.wTarget && !TouchBuild.rTarget){
			gr.t_mainCam.Translate(0, 0, Input.GetTouch(0).deltaPosition.y*30000);
			gr.t_mainCam.position = new Vector3(0, 10, Mathf.Clamp(gr.t_mainCam.position.z, -1, 1));
		}
		//Hide hero place
		if(TouchBuild.target && Input.touchCount == 0){
			TouchBuild.CancelBuild();
			gr.buildPosByMap[mapIndex].BroadcastMessage("HideBuiltPoint");
			TouchBuild.showHeroPlace = false;
			gr.oneTB.SetBtnsTintAlpha(true, 0);
		}
		//Hide mine place
		else if(TouchBuild.wTarget && Input.touchCount == 0){
			TouchBuild.CancelBuild();
			gr.buildPosByMap[mapIndex].BroadcastMessage("HideMinePlace");
		}
		else if(TouchBuild.rTarget && Input.touchCount == 0){
			TouchBuild.CancelBuild();
		}
	}
	
	/// <summary>
	/// Negative amounts spend money; the total is not held at or above zero here.
	/// </summary>
	public void ModifyMoney(int moneyChange){
		totalMoney += moneyChange;
		moneyChanged = true;
	}
	
	public void UpdateGameUI(){
		if(moneyChanged){
			gr.uiGame.UpdateMoney();
			moneyChanged = false;
		}
	}
	
	/// <summary>
	/// Saves only a match in progress; Shell, End and GameOver states are skipped.
	/// </summary>
	void OnApplicationQuit(){
		//Delete Data if game returned.
		if(gr!=null && gameStatus!=GameStatus.Shell && gameStatus!=GameStatus.End && gameStatus!=GameStatus.GameOver){
			SaveDataInGame();
		}
	}
	void OnApplicationPause(bool pause){
		//在编辑器中不响应。
		if(Application.platform == RuntimePlatform.OSXEditor){return;}
		
		if(pause){
			//Delete Data if game returned.
			if(gr!=null && gameStatus!=GameStatus.Shell && gameStatus!=GameStatus.End && gameStatus!=GameStatus.GameOver){
				SaveDataInGame();
			}
		}else{
			//玩家按下HOME键回到游戏时弹出pause.
			if(gameStatus!=GameStatus.GameOver && gr.gameOption && gr.gameOption.gameObject.active){
				gr.gameOption.onGUIDown(new Touch());
			}
		}
	}
	/// <summary>
	/// Removes all seven keys of the current mode's save, including the HasSave flag.
	/// </summary>
	public void DeleteDataInGame(){
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_GameData");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_HasSave");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_HeroCtr");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_Mines");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_Monsters");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_PickHeros");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_Spawn");
	}
	
	/// <summary>
	/// HasSave is set first, then match fields, hero placements, mines and monsters follow under
	/// the same prefix; the print reads the flag back.
	/// </summary>
	public void SaveDataInGame(){
		PlayerPrefs.SetInt(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_HasSave", 1);
		SaveGameDatas();
		gr.heroCtr.SaveHeroBuild();
		gr.skillCtr.SaveMineBuild();
		gr.monsterCtr.SaveMonsterInfoNormal();
		print(PlayerPrefs.GetInt(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_HasSave")==1?"Save ok":"Save failed");
	}
	/// <summary>
	/// Easy and hard share the Normal save slot; only endless has its own.
	/// </summary>
	public static string GetStringKeyByMode(){
		if(gameMode == GameMode.endless) return "Endless";
		return "Normal";
	}
	/// <summary>
	/// Switches the run button to the "play1" look and freezes scaled time.
	/// </summary>
	public void PauseGame(){
		//Pause menu;
		UIProperty pro = UIList.uiList["play1"] as UIProperty;
		ModifyUVWH(gr.uiGame.RunObj, pro);
		Time.timeScale = 0;
	}
	private void SaveGameDatas(){
		// Format is money|level|life|map|during|mode, e.g. 500|4|10|2|1|0 for a mid-level easy
		// match on map 2.
		string data = totalMoney+"|"+nowLevel+"|"+nowLife+"|"+GameControl.mapIndex+"|";
		data += (isDuringLevel?1:0)+"|"+(int)gameMode;
		PlayerPrefs.SetString(DataDictionary.gameKey + "_" + GetStringKeyByMode() + "_GameData", data);
	}
	
	/// <summary>
	/// Maps each map to the hero ID its win unlocks; any other index logs and returns 0, which
	/// GameOver treats as no unlock.
	/// </summary>
	private int UnlockHeroByMap(){
		switch(mapIndex){
		case 1:
			return 3;
		case 2:
			return 4;
		case 3:
			return 7;
		case 4:
			return 6;
		case 5:
			return 8;
		case 6:
			return 9;
		case 7:
			return 5;
		case 8:// Unlock 10 means can edit team in arms panel.
			return 10;
		default:
			print("Invalid mapIndex: "+mapIndex);
			return 0;
		}
	}
	public void ModifyUVWH(GUIQuadObj obj, UIProperty ui){
		obj.UV = ui.uv;
		obj.Width = ui.width;
		obj.Height = ui.height;
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Starts a battle: the wave count, lives, start money and hero buttons, then either the first wave
/// or, when the main menu's continue asked for it and this mode has a save, the saved battle.
/// </summary>
public class GameInit : MonoBehaviour {
	
	/// <summary>The heroes taken into the battle, in the order of their buttons.</summary>
	public	static	List<int>	heros	=	new List<int>();
	
	/// <summary>Start money by map index.</summary>
	public	static	int[]	startMoney	=	{	0,	300,	320,	340,	360,	380,	400,	420,	440,	460,	500	};
	
	public	GameRef	gr;
	
	/// <summary>
	/// A continued battle (GameControl.isResumed) is played on its saved map, so the map is set before
	/// the scene reads it.
	/// </summary>
	void	Awake	()	{
		string	key	=	DataDictionary.gameKey	+	"_"	+	GameControl.GetStringKeyByMode();
		if(GameControl.isResumed	&&	PlayerPrefs.GetInt(key	+	"_HasSave")	==	1)
			GameControl.mapIndex	=	int.Parse(PlayerPrefs.GetString(key	+	"_GameData").Split('|')[3]);
	}
	
	void	Start	()	{
		gr.monsterCtr.TotalLevelMapIndex	=	0;
		gr.gameCtr.nowLife	=	gr.uiGame.maxLifeCount;
		gr.gameCtr.totalMoney	=	startMoney[GameControl.mapIndex];
		string	key	=	DataDictionary.gameKey	+	"_"	+	GameControl.GetStringKeyByMode();
		if(GameControl.isResumed	&&	PlayerPrefs.GetInt(key	+	"_HasSave")	==	1)	{
			ResumeGame(key);
			return;
		}
		GameControl.isResumed	=	false;
		int	j	=	1;
		foreach(int	id	in	heros)	{
			((Component)gr.s_heroBtnObjs[j]).SendMessage("SetBtnID",	id);
			j++;
		}
		gr.uiGame.Init();
		gr.gameCtr.InitLevel();
	}
	
	/// <summary>
	/// Reads money|level|life|map|duringLevel|mode back (the map in Awake), then the heroes, mines
	/// and monsters.
	/// </summary>
	private	void	ResumeGame	(string	key)	{
		string[]	data	=	PlayerPrefs.GetString(key	+	"_GameData").Split('|');
		gr.gameCtr.totalMoney	=	int.Parse(data[0]);
		gr.gameCtr.nowLevel	=	int.Parse(data[1]);
		gr.gameCtr.nowLife	=	int.Parse(data[2]);
		gr.gameCtr.isDuringLevel	=	data[4]	==	"1";
		GameControl.gameMode	=	(GameControl.GameMode)int.Parse(data[5]);
		gr.heroCtr.LoadHeroBuild();
		gr.skillCtr.LoadMineBuild();
		gr.uiGame.Init();
		gr.monsterCtr.ResumeMonster();
		print("[GameInit]:继续游戏 map " + GameControl.mapIndex + " wave " + gr.gameCtr.nowLevel);
	}
}

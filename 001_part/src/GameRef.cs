using UnityEngine;

/// <summary>
/// The battle scene's references, on the object named "GameRef".
/// </summary>
public class GameRef : MonoBehaviour {
	public	GameControl	gameCtr;
	public	HeroControl	heroCtr;
	public	MonsterControl	monsterCtr;
	public	UIGame	uiGame;
	public	WarTDNode	warTDNode;
	public	SkillControl	skillCtr;
	public	EffectControl	effectCtr;
	public	GameOption	gameOption;
	public	TouchBuild	oneTB;
	
	public	AudioSource	bgMusic;
	public	AudioSource	overMusic;
	public	AudioClip[]	overClips;
	public	Transform	t_mainCam;
	
	/// <summary>Per map, the parent of its build spots and mine spots.</summary>
	public	GameObject[]	buildPosByMap;
	public	GameObject[]	heroPrfb;
	public	GameObject[]	monPrfb;
	public	GameObject[]	monsters;
	public	MonsterAI[]	monstersAI;
	
	public	SpriteManager	buildManager;
	public	SpriteManager	weaponSpriteManager;
	public	SpriteManager[]	heroSpriteManager;
	public	SpriteManager[]	heroEndSpriteManager;
	public	SpriteManager[]	monSpriteManager;
	
	/// <summary>Hero buttons from index 1, in the order of GameInit.heros.</summary>
	public	Object[]	s_heroBtnObjs;
	public	GameObject	lastWavePrompt;
}

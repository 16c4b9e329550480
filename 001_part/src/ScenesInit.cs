using UnityEngine;

/// <summary>
/// One per scene: hands the scene's menu command, team control and effects on through the
/// statics, and sets up the scene's sounds.
/// </summary>
public class ScenesInit : MonoBehaviour {
	
	public	static	Command	myCmd;
	public	static	MenuControl	menu_Control;
	public	static	MenuEffects	menu_Effects;
	public	static	SceneEffects	scene_Effects;
	
	public	Command	cmd;
	public	MenuControl	menuControl;
	public	MenuEffects	menuEffects;
	public	SceneEffects	sceneEffects;
	public	Sounds	sounds;
	
	void	Awake	()	{
		myCmd	=	cmd;
		menu_Control	=	menuControl;
		menu_Effects	=	menuEffects;
		scene_Effects	=	sceneEffects;
		sounds.Init();
	}
}

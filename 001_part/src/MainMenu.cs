using UnityEngine;
using System.Collections;

/// <summary>
/// 菜单按钮。A quad with numbered frames (menu_uvs with sizes menu_wds). When touched while
/// isRun, a button tagged "MainMenu" runs its own name as a menu command, see AnalysisMenu.
/// </summary>
public class MainMenu : MonoBehaviour {
	
	public	static	bool	isRun	=	true;
	public	static	bool	isNewMenus;
	
	public	GUIQuadObj	obj;
	public	int	defaultUv;
	public	Vector2[]	menu_uvs	=	new Vector2[0];
	public	Vector2[]	menu_wds	=	new Vector2[0];
	
	/// <summary>The frame showing; -1 until one is set.</summary>
	private	int	curUv	=	-1;
	
	/// <summary>The pay command the pay menu's confirm button runs on UILevel.</summary>
	private	static	string	payCommand	=	string.Empty;
	
	/// <summary>The time scale when the quit dialog opened.</summary>
	private	static	float	quitTimeScale	=	1;
	
	void	Awake	()	{
		if(!obj)	obj	=	GetComponent<GUIQuadObj>();
	}
	
	/// <summary>Shows defaultUv unless a frame was already set.</summary>
	void	Start	()	{
		if(curUv	<	0	&&	menu_uvs.Length	>	0)	UpdateUV(defaultUv);
	}
	
	void	onGUIUp	(Touch	touch)	{
		if(isRun	&&	tag	==	"MainMenu")	AnalysisMenu(name);
	}
	
	public	void	UpdateUV	(int	index)	{
		curUv	=	index;
		obj.UV	=	menu_uvs[index];
		obj.Width	=	(int)menu_wds[index].x;
		obj.Height	=	(int)menu_wds[index].y;
	}
	
	public	void	UpdateMenusByXml	(string	xmlName)	{
		Command.UpdateMenusByXml(obj,	xmlName);
	}
	
	/// <summary>
	/// Makes frame slot the picture of that name in the atlas.
	/// </summary>
	public	void	ChangeMenusByXml	(int	slot,	string	xmlName)	{
		UIProperty	ui	=	UIList.uiList[xmlName]	as	UIProperty;
		menu_uvs[slot]	=	ui.uv;
		menu_wds[slot]	=	new Vector2(ui.width,	ui.height);
	}
	
	/// <summary>
	/// Runs a menu command. "Name" or "+Name" loads that menu, "[+Name]" loads and "[-Name]"
	/// unloads one, and "{Object.Method:arg}" sends Method with arg (an int, a bool or a text) to
	/// the active object of that name; "{Cmd_X:arg}" runs this button's own Cmd_X. For example
	/// "QuitBg[+Quit]" loads QuitBg and Quit. A command that leaves the main menu runs once its items
	/// have gone up; one that shows it again brings them back down.
	/// </summary>
	public	void	AnalysisMenu	(string	menuCmd)	{
		if(isRun	&&	menuCmd.Contains("[-MainMenu_Back]"))	{
			UIMain	uiMain	=	FindObjectsOfType(typeof(UIMain))[0]	as	UIMain;
			uiMain.StartCoroutine(LeaveMainMenu(uiMain,	menuCmd));
			return;
		}
		print("[MainMenu]:" + menuCmd);
		if(menuCmd	==	"QuitBg[+Quit]")	quitTimeScale	=	Time.timeScale;
		bool	isBack	=	GameObject.Find("MainMenu_Back")	==	null;
		int	end	=	menuCmd.IndexOfAny(new char[]{'[',	'{'});
		string	head	=	(end	<	0	?	menuCmd	:	menuCmd.Substring(0,	end)).TrimStart('+');
		if(head	!=	string.Empty)	{
			ScenesInit.myCmd.LoadMenu(head,	true);
			isNewMenus	=	true;
		}
		for(int	i	=	end;	i	>=	0	&&	i	<	menuCmd.Length;)	{
			int	close	=	menuCmd.IndexOf(menuCmd[i]	==	'['	?	']'	:	'}',	i);
			string	part	=	menuCmd.Substring(i	+	1,	close	-	i	-	1);
			if(menuCmd[i]	==	'[')	{
				ScenesInit.myCmd.LoadMenu(part.Substring(1),	part[0]	==	'+');
			}	else	{
				string[]	call	=	part.Split(':');
				object	arg	=	call.Length	>	1	?	ParseArg(call[1])	:	null;
				int	dot	=	call[0].IndexOf('.');
				GameObject	target	=	dot	<	0	?	gameObject	:	GameObject.Find(call[0].Substring(0,	dot));
				string	method	=	call[0].Substring(dot	+	1);
				if(arg	==	null)	target.SendMessage(method);
				else	target.SendMessage(method,	arg);
			}
			i	=	close	+	1;
		}
		if(isBack	&&	GameObject.Find("MainMenu_Back"))	{
			UIMain	uiMain	=	FindObjectsOfType(typeof(UIMain))[0]	as	UIMain;
			uiMain.StartCoroutine(uiMain.BoundMenu(false));
			uiMain.StartCoroutine(uiMain.ClickMenuBack(0));
		}
	}
	
	/// <summary>
	/// The main menu's click menus and items go up, then the command runs; no button answers
	/// meanwhile (isRun).
	/// </summary>
	private	IEnumerator	LeaveMainMenu	(UIMain	uiMain,	string	menuCmd)	{
		isRun	=	false;
		uiMain.StartCoroutine(uiMain.ClickMenu(0));
		yield return uiMain.StartCoroutine(uiMain.BoundMenu(true));
		AnalysisMenu(menuCmd);
		isRun	=	true;
	}
	
	private	static	object	ParseArg	(string	text)	{
		int	n;
		bool	b;
		if(int.TryParse(text,	out	n))	return	n;
		if(bool.TryParse(text,	out	b))	return	b;
		return	text;
	}
	
	//////////////////////////////////////////////////存档选择
	
	/// <summary>
	/// The 1-based save slot of this select button.
	/// </summary>
	private	int	SlotIndex	()	{
		UIMain	uiMain	=	FindObjectsOfType(typeof(UIMain))[0]	as	UIMain;
		return	System.Array.IndexOf(uiMain.selectButtons,	this)	+	1;
	}
	
	/// <summary>
	/// Chooses this slot after another was highlighted: the old highlight goes off first.
	/// </summary>
	public	void	Cmd_ChooseControl	()	{
		MainMenu	last	=	ScenesInit.menu_Control.teams[0];
		if(last	&&	last	!=	this)	last.UpdateUV(0);
		Cmd_InitChooseControl();
	}
	
	/// <summary>
	/// Highlights this select button and makes its slot's key the current game key.
	/// </summary>
	public	void	Cmd_InitChooseControl	()	{
		ScenesInit.menu_Control.teams[0]	=	this;
		UpdateUV(1);
		int	slot	=	SlotIndex();
		UIMain.selectIndex	=	slot;
		UIMain.usedIndex	=	slot;
		DataDictionary.gameKey	=	PlayerPrefs.GetString("Game"	+	slot	+	"_Key");
		PlayerPrefs.SetString("Game_Key",	DataDictionary.gameKey);
		print("[MainMenu]:当前存档" + slot + " key:" + DataDictionary.gameKey);
	}
	
	/// <summary>
	/// Deletes the chosen slot's data, moves the later slots down and shows the list again.
	/// </summary>
	public	void	Cmd_Delete	()	{
		DataDictionary.DestroyData(PlayerPrefs.GetString("Game"	+	UIMain.selectIndex	+	"_Key"));
		DataDictionary.UpdateDataTeam(UIMain.selectIndex);
		ScenesInit.menu_Control.teams[0]	=	null;
		AutomaticDetection.cmdAd.UpdateUsers();
	}
	
	//////////////////////////////////////////////////关卡
	
	/// <summary>
	/// A level button: the buyable level asks for its price, any other selects the level.
	/// </summary>
	public	void	Cmd_Level	(int	index)	{
		UILevel	uiLevel	=	FindObjectsOfType(typeof(UILevel))[0]	as	UILevel;
		string	menuName;
		if(uiLevel.CanLock(index,	out	menuName))	{
			if(menuName	==	"+PayMenu")	payCommand	=	"UnLockMap";
			AnalysisMenu(menuName);
		}	else	{
			uiLevel.ChangeLevel(index,	obj.Location);
		}
	}
	
	/// <summary>The map pack's button: sold once.</summary>
	public	void	Cmd_PayMap	()	{
		if(PlayerPrefs.HasKey(DataDictionary.gameKey	+	"_PayMap"))	return;
		string	menuName	=	(FindObjectsOfType(typeof(UILevel))[0]	as	UILevel).CanLockMap();
		if(menuName	==	"+PayMenu")	payCommand	=	"PayMap";
		AnalysisMenu(menuName);
	}
	
	/// <summary>
	/// The pay menu's confirm: runs the purchase that opened it, once; a bought level is a plain
	/// unlocked level afterwards.
	/// </summary>
	public	void	Cmd_Pay	()	{
		if(payCommand	!=	string.Empty)	(FindObjectsOfType(typeof(UILevel))[0]	as	UILevel).SendMessage(payCommand);
		if(payCommand	==	"UnLockMap")	UILevel.lockIndex	=	0;
		payCommand	=	string.Empty;
	}
	
	//////////////////////////////////////////////////场景
	
	/// <summary>
	/// Goes to the scene through the loading screen.
	/// </summary>
	public	void	Cmd_Load	(string	levelName)	{
		UILoading.levelName	=	levelName;
		UILoading	loading	=	FindObjectsOfType(typeof(UILoading))[0]	as	UILoading;
		loading.StartCoroutine(loading.RunLoading());
	}
	
	/// <summary>
	/// The main menu's continue: the saved battle is played on.
	/// </summary>
	public	void	Cmd_Continue	()	{
		GameControl.isResumed	=	true;
		Cmd_Load("MainGame");
	}
	
	/// <summary>
	/// The store button of the hero selection: the team is left for the store to take back.
	/// </summary>
	public	void	Cmd_Store	()	{
		UIReady	uiReady	=	FindObjectsOfType(typeof(UIReady))[0]	as	UIReady;
		string	heros	=	string.Empty;
		foreach(int	id	in	uiReady.readyHeros)	heros	+=	id	+	",";
		PlayerPrefs.SetString(DataDictionary.gameKey	+	"_UIReadyHeros",	heros);
		UIStory.prevScene	=	"Ready";
	}
	
	/// <summary>
	/// Leaves the store for the menu it was opened from; the hero selection gets back the team the
	/// store took.
	/// </summary>
	public	void	Cmd_Back	()	{
		if(UIStory.prevScene	==	"Ready")
			PlayerPrefs.SetString(DataDictionary.gameKey	+	"_UIReadyHeros",	(FindObjectsOfType(typeof(UIStory))[0]	as	UIStory)._UIReadyHeros);
		AnalysisMenu("[-Story][+"	+	UIStory.prevScene	+	"]");
		UIStory.prevScene	=	"MainMenu_Back";
	}
	
	/// <summary>Closes the quit dialog; the battle goes on as it was when the dialog opened.</summary>
	public	void	Cmd_CloseQuit	()	{
		AnalysisMenu("[-Quit][-QuitBg]");
		UIQuit.enabled	=	false;
		if(Application.loadedLevelName	==	"MainGame")	Time.timeScale	=	quitTimeScale;
	}
	
	public	void	Cmd_Quit	()	{
		Application.Quit();
	}
	
	//////////////////////////////////////////////////帧动画
	
	/// <summary>
	/// Steps count frames by step, one every speed seconds, from startUv (-1: the frame showing).
	/// </summary>
	public	IEnumerator	FPSAni	(float	speed,	int	count,	int	step,	int	startUv)	{
		return	PlayFrames(speed,	count,	step,	startUv	<	0	?	curUv	:	startUv);
	}
	
	public	IEnumerator	FPSAni	(float	speed,	int	count,	int	step)	{
		return	FPSAni(speed,	count,	step,	-1);
	}
	
	/// <summary>Plays every frame once, first to last.</summary>
	public	IEnumerator	FPSAni	(float	speed)	{
		return	PlayFrames(speed,	menu_uvs.Length,	1,	-1);
	}
	
	/// <summary>Plays every frame once, last to first.</summary>
	public	IEnumerator	FPSAniReverces	(float	speed)	{
		return	PlayFrames(speed,	menu_uvs.Length,	-1,	menu_uvs.Length);
	}
	
	private	IEnumerator	PlayFrames	(float	speed,	int	count,	int	step,	int	from)	{
		int	uv	=	from;
		for(int	i	=	0;	i	<	count;	i++)	{
			uv	=	Mathf.Max(0,	Mathf.Min(menu_uvs.Length	-	1,	uv	+	step));
			UpdateUV(uv);
			yield return new WaitForSeconds(speed);
		}
	}
}

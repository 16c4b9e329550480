using UnityEngine;
using G;

/// <summary>
/// 拖拽建造。On a hero button (heroId from SetBtnID) a drag takes that hero to a build spot, on
/// a prop button (propId 1 bomb, 2 mine) the prop to the road or a mine spot, and on the remove
/// button (removePrefab) the remove marker to a hero. The drop is taken by the spot under it
/// (BuildRef, MineRef); the bomb drops where the touch ends. A build spot's own TouchBuild holds its
/// id and the hero standing on it.
/// </summary>
public class TouchBuild : MonoBehaviour {
	
	public	static	int	touchId	=	-1;
	public	static	TouchBuild	target;
	public	static	TouchBuild	wTarget;
	public	static	RemoveAI	rTarget;
	public	static	bool	showHeroPlace;
	
	/// <summary>Screen pixels per world unit, with the camera looking down on the map's centre.</summary>
	public	const	float	cPixelsPerUnit	=	40f;
	
	public	GameRef	gr;
	public	GUIQuadObj	obj;
	public	int	heroId;
	public	int	propId;
	public	RemoveAI	removePrefab;
	
	public	int	BtnStandForID;
	public	HeroAI	heroStandOn;
	
	public	void	SetBtnID	(int	id)	{
		heroId	=	id;
	}
	
	void	onGUIDown	(Touch	touch)	{
		if(GameControl.gameStatus	!=	GameStatus.Playing	||	Time.timeScale	==	0	||	touchId	!=	-1)	return;
		if(removePrefab)	{
			rTarget	=	Instantiate(removePrefab)	as	RemoveAI;
			rTarget.Init();
		}	else	if(propId	>	0)	{
			if(gr.uiGame.GetPropCount(propId)	<=	0)	return;
			wTarget	=	this;
			if(propId	==	2)	gr.buildPosByMap[GameControl.mapIndex].BroadcastMessage("ShowMinePlace");
		}	else	if(heroId	>	0)	{
			target	=	this;
			showHeroPlace	=	true;
			gr.buildPosByMap[GameControl.mapIndex].BroadcastMessage("ShowBuiltPoint");
			gr.oneTB.SetBtnsTintAlpha(false,	System.Array.IndexOf(gr.s_heroBtnObjs,	this));
		}	else	return;
		touchId	=	touch.fingerId;
	}
	
	void	Update	()	{
		if(wTarget	!=	this	||	propId	!=	1)	return;
		for(int	i	=	0;	i	<	Input.touchCount;	i++)	{
			Touch	touch	=	Input.GetTouch(i);
			if(touch.fingerId	==	touchId	&&	touch.phase	==	TouchPhase.Ended)	{
				gr.skillCtr.PlaceBomb(ScreenToWorld(touch.position));
				CancelBuild();
			}
		}
	}
	
	/// <summary>The point on the ground under a screen point.</summary>
	public	Vector3	ScreenToWorld	(Vector2	point)	{
		Vector3	cam	=	gr.t_mainCam.position;
		return	new Vector3(cam.x	+	(point.x	-	Screen.width	/	2f)	/	cPixelsPerUnit,	0,	cam.z	+	(point.y	-	Screen.height	/	2f)	/	cPixelsPerUnit);
	}
	
	/// <summary>
	/// Full tint on every hero button when show; otherwise all but the button at index are dimmed.
	/// </summary>
	public	void	SetBtnsTintAlpha	(bool	show,	int	index)	{
		for(int	i	=	1;	i	<	gr.s_heroBtnObjs.Length;	i++)	{
			BuildRef.SetAlpha((gr.s_heroBtnObjs[i]	as	TouchBuild).obj,	show	||	i	==	index	?	1f	:	0.5f);
		}
	}
	
	/// <summary>Ends any drag; a remove marker that was not used goes away.</summary>
	public	static	void	CancelBuild	()	{
		if(rTarget)	rTarget.CancelTarget();
		target	=	null;
		wTarget	=	null;
		rTarget	=	null;
		touchId	=	-1;
	}
}

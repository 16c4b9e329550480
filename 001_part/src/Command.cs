using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads and unloads the scene's menus by name, and the shared helpers that lay out UI quads.
/// A menu is a root object in menus; loading shows it and runs the initName of each of its
/// AutomaticDetection with initCondition 0, unloading runs those with initCondition 1 and hides it.
/// A menu in freshMenus starts afresh at each load: a new copy of it is shown and the last copy goes.
/// </summary>
public class Command : MonoBehaviour {
	
	public	GameObject[]	menus;
	public	GameObject[]	freshMenus	=	new GameObject[0];
	
	private	static	List<string>	loadedMenus	=	new List<string>();
	private	Dictionary<string,	GameObject>	copies	=	new Dictionary<string,	GameObject>();
	
	void	Awake	()	{
		loadedMenus.Clear();
		foreach(GameObject	menu	in	menus)	{
			if(menu.active)	loadedMenus.Add(menu.name);
		}
	}
	
	public	void	LoadMenu	(string	menuName,	bool	load)	{
		GameObject	menu	=	null;
		foreach(GameObject	m	in	menus)	{
			if(m.name	==	menuName)	menu	=	m;
		}
		if(menu	==	null)	{
			print("[Command]:未发现菜单 " + menuName);
			return;
		}
		if(System.Array.IndexOf(freshMenus,	menu)	>=	0)	menu	=	FreshMenu(menu,	load);
		loadedMenus.Remove(menuName);
		if(load)	{
			loadedMenus.Add(menuName);
			menu.SetActiveRecursively(true);
		}
		foreach(AutomaticDetection	ad	in	menu.GetComponentsInChildren<AutomaticDetection>())	{
			if(ad.initCondition	==	(load	?	0	:	1))	{
				AutomaticDetection.cmdAd	=	ad;
				ad.SendMessage(ad.initName);
			}
		}
		if(!load)	menu.SetActiveRecursively(false);
	}
	
	/// <summary>The menu's copy: a new one when it loads, the shown one when it unloads.</summary>
	private	GameObject	FreshMenu	(GameObject	template,	bool	load)	{
		GameObject	copy;
		copies.TryGetValue(template.name,	out	copy);
		if(!load)	return	copy	?	copy	:	template;
		if(copy)	Destroy(copy);
		copy	=	Instantiate(template)	as	GameObject;
		copy.name	=	template.name;
		copies[template.name]	=	copy;
		return	copy;
	}
	
	public	static	void	UpdateMenusByXml	(GUIQuadObj	obj,	string	xmlName)	{
		UIProperty	ui	=	UIList.uiList[xmlName]	as	UIProperty;
		obj.UV	=	ui.uv;
		obj.Width	=	ui.width;
		obj.Height	=	ui.height;
	}
	
	/// <summary>
	/// Shows number as one copy of the digit template per digit, spacing apart, under a new
	/// parent object; the template itself is taken off the manager's active list.
	/// </summary>
	public	static	GameObject	InitMultiObj	(GUIQuadMgr	mgr,	MainMenu	mm,	int	number,	float	spacing)	{
		string	numStr	=	number.ToString();
		GameObject	firstEnergy	=	new GameObject();
		firstEnergy.name	=	"PriceObjs";
		firstEnergy.transform.parent	=	mm.transform.parent;
		float	startX	=	numStr.Length	%	2	==	0	?	-(numStr.Length	/	2	-	1)	*	20	-	10	:	-(numStr.Length	/	2)	*	20;
		firstEnergy.transform.localPosition	=	new Vector3(startX,	0,	0);
		GUIQuadObj	qq	=	mm.GetComponent(typeof(GUIQuadObj))	as	GUIQuadObj;
		for(int	i	=	0;	i	<	numStr.Length;	i++)	{
			GameObject	obj	=	Instantiate(mm.gameObject)	as	GameObject;
			obj.transform.parent	=	firstEnergy.transform;
			MainMenu	mi	=	obj.GetComponent(typeof(MainMenu))	as	MainMenu;
			mi.defaultUv	=	int.Parse(numStr[i].ToString());
			GUIQuadObj	quad	=	obj.GetComponent(typeof(GUIQuadObj))	as	GUIQuadObj;
			quad.InitQuad(mgr);
			quad.Location	=	new Vector2(qq.Location.x	+	spacing	*	i,	qq.Location.y);
		}
		mgr.RemoveFromActiveList(qq.mpGUISprite);
		return	firstEnergy;
	}
	
	/// <summary>
	/// Shows obj while the named menu is loaded and hides it otherwise.
	/// </summary>
	public	static	void	CheckAnalysisMenuName	(string	menuName,	GameObject	obj)	{
		obj.SetActiveRecursively(loadedMenus.Contains(menuName));
	}
}

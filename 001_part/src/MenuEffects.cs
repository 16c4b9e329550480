using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pops a group of menu quads open or closed: InitMenus(i) takes the quads of menuGroups[i],
/// StartMenuEffects scales them from nothing to full size (or back) over effectTime.
/// </summary>
public class MenuEffects : MonoBehaviour {
	
	public	GameObject[]	menuGroups;
	public	float	effectTime	=	0.3f;
	
	private	List<GUIQuadObj>	quads	=	new List<GUIQuadObj>();
	
	public	void	InitMenus	(int	index)	{
		quads.Clear();
		foreach(Component	c	in	menuGroups[index].GetComponentsInChildren(typeof(GUIQuadObj)))	{
			quads.Add(c	as	GUIQuadObj);
		}
	}
	
	public	IEnumerator	StartMenuEffects	(bool	isOpen)	{
		foreach(GUIQuadObj	quad	in	quads)	{
			quad.Scale	=	isOpen	?	new Vector2(0,	0)	:	new Vector2(1,	1);
			quad.AnimateTo(effectTime,	null,	"",	null,	"Scale",	isOpen	?	new Vector2(1,	1)	:	new Vector2(0,	0),	"easing",	Ani.AnimationEasingType.SinusoidalEasing);
			quad.StartAnimation(Ani.Animate.OneShot,	null,	null,	null);
		}
		yield return new WaitForSeconds(effectTime);
	}
}

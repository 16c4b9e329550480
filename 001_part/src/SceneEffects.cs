using UnityEngine;
using System.Collections;

/// <summary>
/// The effect that ends a scene: the cover quad fades in to black over effectTime. While hide is
/// set the effect is skipped.
/// </summary>
public class SceneEffects : MonoBehaviour {
	
	public	static	bool	hide;
	
	public	GUIQuadObj	cover;
	public	float	effectTime	=	0.5f;
	
	public	IEnumerator	EndScenesEffects	()	{
		if(hide)	yield break;
		cover.Visible	=	true;
		cover.Tint	=	new Color(0,	0,	0,	0);
		cover.AnimateTo(effectTime,	null,	"",	null,	"Tint",	new Color(0,	0,	0,	1),	"easing",	Ani.AnimationEasingType.LinearEasing);
		cover.StartAnimation(Ani.Animate.OneShot,	null,	null,	null);
		yield return new WaitForSeconds(effectTime);
	}
}

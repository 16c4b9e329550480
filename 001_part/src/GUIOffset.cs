/*
 * Only in the MainGame scene, shifts GUI anchors at two fixed screen widths. At 800 pixels,
 * upperObjs lose 25 from mLocation.y and lowerObjs gain 18; at 480 pixels, they lose 50 and gain
 * 45. Other widths are left unchanged.
 */
using UnityEngine;

public class GUIOffset : MonoBehaviour {

	public	GUIQuadObj[]	upperObjs;//按照编辑器存在位置
	
	public	GUIQuadObj[]	lowerObjs;
	
	void	Awake	()	{
		foreach(GUIQuadObj _g	in	upperObjs)	{
			if(Screen.width	==	800	&&	Application.loadedLevelName	==	"MainGame")	_g.mLocation	-=	new	Vector2(0,25);
			if(Screen.width	==	480	&&	Application.loadedLevelName	==	"MainGame")	_g.mLocation	-=	new	Vector2(0,50);
		}
		foreach(GUIQuadObj _g	in	lowerObjs)	{
			if(Screen.width	==	800	&&	Application.loadedLevelName	==	"MainGame")	_g.mLocation	+=	new	Vector2(0,18f);
			if(Screen.width	==	480	&&	Application.loadedLevelName	==	"MainGame")	_g.mLocation	+=	new	Vector2(0,45f);
		}
	}
}

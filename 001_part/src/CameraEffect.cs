using UnityEngine;
using System.Collections;

/// <summary>
/// 震屏。CameraEarthQuake shakes the object for time seconds by up to range, then puts it back.
/// A quad is shaken on screen (range times its width), any other object in the world.
/// </summary>
public class CameraEffect : MonoBehaviour {
	
	private	bool	isShaking;
	
	public	void	CameraEarthQuake	(float	time,	float	range)	{
		if(!isShaking)	StartCoroutine(EarthQuake(time,	range));
	}
	
	private	IEnumerator	EarthQuake	(float	time,	float	range)	{
		isShaking	=	true;
		GUIQuadObj	quad	=	GetComponent<GUIQuadObj>();
		Vector2	location	=	quad	?	quad.Location	:	Vector2.zero;
		Vector3	position	=	transform.localPosition;
		for(float	t	=	0;	t	<	time;	t	+=	Time.deltaTime)	{
			Vector2	offset	=	new Vector2(Random.Range(-range,	range),	Random.Range(-range,	range));
			if(quad)	quad.Location	=	location	+	offset	*	quad.Width;
			else	transform.localPosition	=	position	+	(Vector3)offset;
			yield return 0;
		}
		if(quad)	quad.Location	=	location;
		else	transform.localPosition	=	position;
		isShaking	=	false;
	}
}

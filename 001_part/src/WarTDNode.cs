using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 路径点。Loads the paths of the map GameControl.mapIndex from Resources/Maps/Path{map}: after a
/// line "path n" each line is one point "x,y,z,scale". Path 1 is points (with its scales);
/// mulPoints[n-1] is path n, null where the map has no such path.
/// </summary>
public class WarTDNode : MonoBehaviour {
	
	public	Vector3[]	points;
	public	float[]	scales;
	public	List<Vector3[]>	mulPoints	=	new List<Vector3[]>();
	
	void	Awake	()	{
		TextAsset	data	=	Resources.Load("Maps/Path"	+	GameControl.mapIndex)	as	TextAsset;
		List<List<Vector3>>	paths	=	new List<List<Vector3>>();
		List<float>	pathScales	=	new List<float>();
		foreach(string	line	in	data.text.Split('\n'))	{
			string[]	v	=	line.Trim().Split(new char[]{',',	' '});
			if(v[0]	==	"path")	{
				int	n	=	int.Parse(v[1]);
				while(paths.Count	<	n)	paths.Add(null);
				paths[n	-	1]	=	new List<Vector3>();
			}	else	if(v.Length	==	4)	{
				paths[paths.Count	-	1].Add(new Vector3(float.Parse(v[0]),	float.Parse(v[1]),	float.Parse(v[2])));
				if(paths.Count	==	1)	pathScales.Add(float.Parse(v[3]));
			}
		}
		foreach(List<Vector3>	path	in	paths)	mulPoints.Add(path	==	null	?	null	:	path.ToArray());
		points	=	mulPoints[0];
		scales	=	pathScales.ToArray();
	}
	
	/// <summary>
	/// The scale at depth z, between the scales of the path-1 points nearest in z on either side.
	/// </summary>
	public	float	GetScaleByHeroZ	(float	z)	{
		float	below	=	float.MinValue,	above	=	float.MaxValue;
		float	belowScale	=	1,	aboveScale	=	1;
		bool	hasBelow	=	false,	hasAbove	=	false;
		for(int	i	=	0;	i	<	points.Length;	i++)	{
			float	pz	=	points[i].z;
			if(pz	<=	z	&&	pz	>	below)	{	below	=	pz;	belowScale	=	scales[i];	hasBelow	=	true;	}
			if(pz	>=	z	&&	pz	<	above)	{	above	=	pz;	aboveScale	=	scales[i];	hasAbove	=	true;	}
		}
		if(!hasBelow)	return	aboveScale;
		if(!hasAbove	||	above	==	below)	return	belowScale;
		return	belowScale	+	(aboveScale	-	belowScale)	*	(z	-	below)	/	(above	-	below);
	}
}

using UnityEngine;

/// <summary>
/// 道具属性。A weapon's numbers by id: 1 the bomb, 2 the mine.
/// </summary>
[System.Serializable]
public class WeaponProperty {
	
	private	static	int[]	attacks	=	{	0,	100,	150	};
	private	static	float[]	attackDises	=	{	0,	1.5f,	1.2f	};
	
	public	int	attack;
	/// <summary>Blast size of a mine, before the depth scale.</summary>
	public	float	attackDis;
	
	public	void	Init	(int	id)	{
		attack	=	attacks[id];
		attackDis	=	attackDises[id];
	}
}

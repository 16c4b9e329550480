using UnityEngine;

/// <summary>
/// 英雄属性。A hero's numbers by hero id (1-10); an attack of 0 means the hero cannot hit that
/// kind of monster.
/// </summary>
[System.Serializable]
public class HeroProperty {
	
	public	static	int[]	costList	=	{	0,	100,	120,	150,	150,	180,	200,	220,	250,	280,	300	};
	private	static	float[]	landAttacks	=	{	0,	30,	20,	25,	10,	10,	40,	20,	50,	20,	40	};
	private	static	float[]	airAttacks	=	{	0,	0,	20,	0,	30,	10,	0,	20,	0,	50,	40	};
	private	static	float[]	attackIntervals	=	{	0,	0.5f,	0.5f,	1.0f,	0.6f,	0.8f,	0.7f,	0.5f,	1.0f,	0.7f,	0.6f	};
	private	static	float[]	slowDownTimes	=	{	0,	0,	0,	0,	0,	2f,	0,	0,	0,	0,	0	};
	
	public	int	heroID;
	public	float	landAttack;
	public	float	airAttack;
	public	float	attackInterval;
	/// <summary>Seconds a hit slows its monster, and by how much of its speed.</summary>
	public	float	slowDownTime;
	public	float	slowDownPer	=	0.5f;
	
	public	void	Init	(int	id)	{
		heroID	=	id;
		landAttack	=	landAttacks[id];
		airAttack	=	airAttacks[id];
		attackInterval	=	attackIntervals[id];
		slowDownTime	=	slowDownTimes[id];
	}
}

/*
 * Turns a monster id into its starting numbers: Init copies that id's entry from each table into
 * the fields, and MonsterAI then lowers hp and sets the slow fields during play.
 */
using UnityEngine;

/// <summary>
/// 怪物属性。A monster's numbers by monster id (0-16; 14 and 15 are variants of 1).
/// </summary>
[System.Serializable]
public class MonsterProperty {
	
	public	enum	MonType	{	land,	air	}
	
	/// <summary>
	/// Parallel tables with one entry per id, so all four must keep the same length; an id outside
	/// them throws in Init.
	/// </summary>
	private	static	MonType[]	monTypes	=	{
		MonType.land,	MonType.land,	MonType.land,	MonType.land,	MonType.land,	MonType.air,
		MonType.land,	MonType.land,	MonType.air,	MonType.land,	MonType.air,	MonType.land,
		MonType.land,	MonType.air,	MonType.land,	MonType.land,	MonType.land	};
	private	static	int[]	hps	=	{	30,	40,	60,	80,	100,	50,	120,	150,	90,	180,	140,	600,	800,	1000,	50,	60,	1500	};
	private	static	float[]	speeds	=	{	1f,	1.2f,	1.1f,	1f,	0.9f,	1.4f,	1f,	0.8f,	1.3f,	0.9f,	1.4f,	0.6f,	0.6f,	0.7f,	1.3f,	1.3f,	0.5f	};
	private	static	int[]	moneys	=	{	5,	10,	12,	14,	16,	15,	18,	20,	18,	22,	22,	100,	120,	150,	12,	12,	200	};
	
	public	MonType	monType;
	public	int	hp;
	public	float	speed;
	public	int	money;
	/// <summary>
	/// Init leaves both slow fields alone; MonsterAI.SlowDown sets them and MonsterAI.Update counts
	/// slowDownTime down.
	/// </summary>
	public	float	slowDownTime;
	public	float	slowDownPer;
	
	public	void	Init	(int	id)	{
		monType	=	monTypes[id];
		hp	=	hps[id];
		speed	=	speeds[id];
		money	=	moneys[id];
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 英雄AI。Once built, the hero's ring (RoadCollision, or the outer RingCollision) reports the
/// monsters in range; the hero hits the first of them every attackInterval. A hero with a bomb ring
/// moves it onto the target and turns it on for one frame, so the others there take its share.
/// </summary>
public class HeroAI : MonoBehaviour {
	
	public	enum	HeroState	{	Wait,	Attack,	Victory,	Defeat	}
	
	public	GameRef	gr;
	public	bool	built;
	public	HeroState	heroState	=	HeroState.Wait;
	public	HeroProperty	heroPro	=	new HeroProperty();
	public	Collider	tarMonster;
	public	RoadCollision	ring;
	public	BombCollision	bomb;
	public	PackedSprite	ps;
	
	private	float	attackTime;
	
	public	void	InitHero	(int	id)	{
		gr	=	GameObject.Find("GameRef").GetComponent<GameRef>();
		heroPro.Init(id);
	}
	
	private	List<Collider>	Monsters	()	{
		RingCollision	rc	=	ring	as	RingCollision;
		return	rc	?	rc.mainCol.monsters	:	ring.monsters;
	}
	
	public	void	ToBeAttack	()	{
		heroState	=	HeroState.Attack;
		attackTime	=	heroPro.attackInterval;
		GetMonsters();
	}
	
	/// <summary>Keeps the target, or takes the first monster still in range.</summary>
	public	void	GetMonsters	()	{
		List<Collider>	monsters	=	Monsters();
		monsters.RemoveAll(c	=>	!c	||	!c.enabled);
		if(!tarMonster	||	!tarMonster.enabled)	tarMonster	=	monsters.Count	>	0	?	monsters[0]	:	null;
	}
	
	public	void	StopAttack	(Collider	c)	{
		if(c	==	tarMonster)	tarMonster	=	null;
		GetMonsters();
		if(!tarMonster	&&	heroState	==	HeroState.Attack)	heroState	=	HeroState.Wait;
	}
	
	void	Update	()	{
		if(bomb	&&	bomb.thisC.enabled)	bomb.thisC.enabled	=	false;
		if(!built	||	heroState	!=	HeroState.Attack)	return;
		GetMonsters();
		if(!tarMonster)	{
			heroState	=	HeroState.Wait;
			return;
		}
		attackTime	+=	Time.deltaTime;
		if(attackTime	<	heroPro.attackInterval)	return;
		attackTime	=	0;
		Attack();
	}
	
	private	void	Attack	()	{
		MonsterAI	monster	=	gr.monstersAI[int.Parse(tarMonster.name)];
		ps.PlayAnim(1);
		Transform	effectT;
		PackedSprite	effect	=	gr.effectCtr.CreateEffect(out	effectT);
		effectT.position	=	tarMonster.transform.position;
		effect.Hide(false);
		effect.PlayAnim(0);
		if(bomb)	{
			bomb.monsters.Clear();
			bomb.thisT.position	=	tarMonster.transform.position;
			bomb.thisC.enabled	=	true;
		}
		if(heroPro.slowDownTime	>	0)	monster.SlowDown(heroPro.slowDownTime,	heroPro.slowDownPer);
		monster.GetHurt(this,	1);
	}
	
	public	void	Victory	()	{
		built	=	false;
		heroState	=	HeroState.Victory;
		ps.PlayAnim(2);
	}
	
	public	void	Defeat	()	{
		built	=	false;
		heroState	=	HeroState.Defeat;
		ps.PlayAnim(3);
	}
}

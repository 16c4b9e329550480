using UnityEngine;

/// <summary>
/// 怪物AI。Takes its numbers from MonsterProperty, walks GameRef.warTDNode through its
/// WarTDAIFollow, and loses hp to heroes and land weapons. At 0 hp it pays its money and leaves;
/// at the path's end ("SelfDestroy") it costs a life instead. The save fields (usedSkill, escTime,
/// ...) are kept as they are.
/// </summary>
public class MonsterAI : MonoBehaviour {
	
	public	GameRef	gr;
	public	WarTDAIFollow	af;
	public	MonsterProperty	mp	=	new MonsterProperty();
	public	Transform	thisTransform;
	public	int	monsterID;
	public	bool	isGo;
	public	int	runInLine;
	
	public	bool	usedSkill;
	public	int	usedSkillProcess;
	public	float	escTime;
	public	float	zsHpPer;
	public	float	zsHp;
	public	float	eTime;
	public	float	hpPer;
	
	/// <summary>How far to the side the slow effect sits.</summary>
	public	float	slowEffectOffset	=	0.3f;
	
	private	bool	isDead;
	private	PackedSprite	slowPs;
	private	Transform	slowTf;
	
	void	Awake	()	{
		thisTransform	=	transform;
		gr	=	GameObject.Find("GameRef").GetComponent<GameRef>();
		af.wNode	=	gr.warTDNode;
	}
	
	public	void	AddSpriteManager	(SpriteManager	sm)	{
		foreach(PackedSprite	ps	in	af.pss)	{
			ps.managed	=	true;
			ps.manager	=	sm;
			sm.AddSprite(ps);
		}
	}
	
	public	void	SetMonsterProperty	(int	id)	{
		monsterID	=	id;
		mp.Init(id);
		af.speed	=	mp.speed;
	}
	
	public	void	SetMonsterRunLine	(int	line)	{
		runInLine	=	line;
		af.SetMonsterRunLine(line);
	}
	
	public	void	ReadyGo	()	{
		isGo	=	true;
		af.PathCompleteAndMoveToFirst();
	}
	
	/// <summary>Goes on along the path from point curpoint.</summary>
	public	void	ReadyGo	(int	curpoint)	{
		isGo	=	true;
		af.PathComplete(curpoint);
	}
	
	public	void	GetHurt	(HeroAI	hero,	float	rate)	{
		Hurt((mp.monType	==	MonsterProperty.MonType.air	?	hero.heroPro.airAttack	:	hero.heroPro.landAttack)	*	rate);
	}
	
	void	GetLandWeaponHurt	(WeaponAI	wa)	{
		if(mp.monType	==	MonsterProperty.MonType.land)	Hurt(wa.wp.attack);
	}
	
	private	void	Hurt	(float	damage)	{
		if(isDead)	return;
		mp.hp	-=	(int)damage;
		if(mp.hp	<=	0)	{
			print("[Monster]:怪物" + name + " 被击杀");
			Die(true);
		}
	}
	
	public	void	SlowDown	(float	time,	float	per)	{
		mp.slowDownTime	=	time;
		mp.slowDownPer	=	per;
	}
	
	void	Update	()	{
		if(isDead	||	mp.slowDownTime	<=	0)	return;
		if(!slowPs)	{
			slowPs	=	gr.effectCtr.CreateSlowEffect(out	slowTf);
			slowTf.parent	=	thisTransform;
			slowTf.localPosition	=	new Vector3(slowEffectOffset,	0,	0);
			slowPs.Hide(false);
			slowPs.PlayAnim(0);
		}
		af.speed	=	mp.speed	*	(1	-	mp.slowDownPer);
		mp.slowDownTime	-=	Time.deltaTime;
		if(mp.slowDownTime	<=	0)	{
			af.speed	=	mp.speed;
			RecoverSlowEffect();
		}
	}
	
	private	void	RecoverSlowEffect	()	{
		if(!slowPs)	return;
		gr.effectCtr.RecoverSlowEffect(slowPs,	slowTf);
		slowPs	=	null;
		slowTf	=	null;
	}
	
	/// <summary>Keeps the slow effect on the side the monster faces.</summary>
	void	CheckEffectPos	(bool	dir)	{
		if(slowTf)	slowTf.localPosition	=	new Vector3(dir	?	-slowEffectOffset	:	slowEffectOffset,	0,	0);
	}
	
	/// <summary>The end of the path: one life less, while any is left.</summary>
	void	SelfDestroy	()	{
		if(isDead)	return;
		if(gr.gameCtr.nowLife	>	0)	{
			gr.gameCtr.nowLife--;
			gr.uiGame.UpdateLife();
		}
		Die(false);
	}
	
	private	void	Die	(bool	pay)	{
		isDead	=	true;
		collider.enabled	=	false;
		af.Stop();
		RecoverSlowEffect();
		if(pay)	gr.gameCtr.ModifyMoney(mp.money);
		gr.gameCtr.monsterCount--;
		gr.monstersAI[int.Parse(name)]	=	null;
		Destroy(gameObject);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具控制。Lays mines on mine spots and drops the bomb, takes a weapon away once it has gone off,
/// and saves the laid mines for a resumed battle as the '|'-ended list of their spot numbers.
/// </summary>
public class SkillControl : MonoBehaviour {
	
	public	GameRef	gr;
	public	WeaponAI	minePrfb;
	public	WeaponAI	bombPrfb;
	/// <summary>Seconds a blast stays before its weapon is taken away (the bomb's PropAI turns after one).</summary>
	public	float	blastTime	=	1.5f;
	
	private	List<WeaponAI>	weapons	=	new List<WeaponAI>();
	private	Dictionary<WeaponAI,float>	blastTimes	=	new Dictionary<WeaponAI,float>();
	
	public	void	PlaceMine	(MineRef	mRef)	{
		WeaponAI	wa	=	Instantiate(minePrfb,	mRef.transform.position,	Quaternion.identity)	as	WeaponAI;
		wa.builtOnRef	=	mRef;
		wa.Init(2);
		wa.built	=	true;
		mRef.collider.enabled	=	false;
		mRef.subPS.Hide(false);
		mRef.subPS.PlayAnim(0);
		weapons.Add(wa);
		print("[Skill]:地雷放置于 " + mRef.name);
	}
	
	public	void	PlaceBomb	(Vector3	position)	{
		WeaponAI	wa	=	Instantiate(bombPrfb,	position,	Quaternion.identity)	as	WeaponAI;
		wa.Init(1);
		wa.built	=	true;
		wa.WeaponExplosion();
		weapons.Add(wa);
		print("[Skill]:炸弹爆炸于 " + position);
	}
	
	/// <summary>
	/// A weapon whose blast collider is on has gone off: its mine trigger stops and, after
	/// blastTime, the weapon is removed.
	/// </summary>
	void	Update	()	{
		foreach(WeaponAI	wa	in	weapons.ToArray())	{
			if(!wa.thisC.enabled)	continue;
			if(wa.mineC	&&	wa.mineC.enabled)	{
				wa.mineC.enabled	=	false;
				print("[Skill]:地雷爆炸于 " + wa.builtOnRef.name);
			}
			float	t;
			blastTimes.TryGetValue(wa,	out	t);
			blastTimes[wa]	=	t	+	Time.deltaTime;
			if(t	+	Time.deltaTime	>=	blastTime)	{
				weapons.Remove(wa);
				blastTimes.Remove(wa);
				Destroy(wa.gameObject);
			}
		}
	}
	
	private	MineRef[]	MineSpots	()	{
		return	gr.buildPosByMap[GameControl.mapIndex].GetComponentsInChildren<MineRef>();
	}
	
	public	void	SaveMineBuild	()	{
		string	args	=	string.Empty;
		MineRef[]	spots	=	MineSpots();
		foreach(WeaponAI	wa	in	weapons)	{
			if(wa.builtOnRef	&&	!wa.thisC.enabled)	args	+=	System.Array.IndexOf(spots,	wa.builtOnRef)	+	"|";
		}
		PlayerPrefs.SetString(DataDictionary.gameKey	+	"_"	+	GameControl.GetStringKeyByMode()	+	"_Mines",	args);
	}
	
	public	void	LoadMineBuild	()	{
		string[]	strS	=	PlayerPrefs.GetString(DataDictionary.gameKey	+	"_"	+	GameControl.GetStringKeyByMode()	+	"_Mines").Split('|');
		MineRef[]	spots	=	MineSpots();
		for(int	i	=	0;	i	<	strS.Length	-	1;	i++)	{
			PlaceMine(spots[int.Parse(strS[i])]);
		}
	}
}

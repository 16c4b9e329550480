/*
 * Controls a placed weapon. Init loads its properties for an id and registers its sprite with the
 * weapon sprite manager. MineExplosion scales and enables the trigger, plays the blast, re-enables
 * the collider of the MineRef it sits on and hides that ref's sub sprite. WeaponExplosion enables
 * a fixed-size blast and spends one unit of prop 1. A monster whose monType is 0 touching it sets
 * off MineExplosion.
 */
using UnityEngine;
public class WeaponAI : MonoBehaviour {
	
	private GameRef gr;
	public Transform thisT;
	public Transform CollisionT;
	public Collider thisC;
	public WeaponProperty wp;
	public PackedSprite ps;
	public WeaponCollision wc;
	
	public Collider mineC;	
	public MineRef builtOnRef;
	public bool built	=	false;
	public int killEnemyCount;
	//**********************************************
	public	void	Init	(int id)	{
		gr	=	GameObject.Find("GameRef").GetComponent<GameRef>()	as	GameRef;
		wp.Init(id);
		ps.managed	=	true;
		ps.manager	=	gr.weaponSpriteManager;
		gr.weaponSpriteManager.AddSprite(ps);
	}
	
	//**********************************************
	
	public	void	MineExplosion	()	{//*****************地雷
		// Blast size is attackDis times the depth scale at the mine's z, so the same mine covers a
		// smaller area where that scale is smaller.
		float	_scaleRate	=	wp.attackDis	*	gr.warTDNode.GetScaleByHeroZ(thisT.position.z);
		thisT.localScale	=	new Vector3(_scaleRate,_scaleRate,_scaleRate);
		thisC.enabled	=	true;
		ps.Hide(false);
		ps.PlayAnim(0);	
		builtOnRef.collider.enabled	=	true;
		builtOnRef.subPS.StopAnim();
		builtOnRef.subPS.Hide(true);

	}
	
	public	void	WeaponExplosion	()	{
		// 2 × 2.1 × 2 gives 8.4 on x and y, while z stays thin at 0.05.
		float	_scaleRate	=	2f	*	2.1f	*	2f;
		CollisionT.localScale	=	new Vector3(_scaleRate,_scaleRate,0.05f);	

		thisC.enabled	=	true;
		CostAWeapon	(1);
		gr.uiGame.UpdatePropCount	(1);
		ps.Hide(false);
		ps.PlayAnim(0);	
	
	}
	
	public void OnTriggerEnter(Collider other){//***************碰撞检测

		// Any collider reaching this trigger must be named with a monster index into
		// gr.monstersAI.
		int	curMonIndex	=	int.Parse(	other.name	);
		if(	(int)gr.monstersAI[curMonIndex].mp.monType	==	0	)	MineExplosion();	
		

	}
	
	/// <summary>
	/// Decrements the saved count of prop wID under the current game key with no floor: a count of
	/// 1 becomes 0, and a missing key reads 0 and is stored as -1.
	/// </summary>
	public	static	void	CostAWeapon	(int wID)	{
		int	i	=	PlayerPrefs.GetInt(	DataDictionary.gameKey	+	"_Prop" + wID );
		i--;
		PlayerPrefs.SetInt	(	DataDictionary.gameKey	+	"_Prop" + wID,	i);
	}
	
}

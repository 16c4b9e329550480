/*
 * Runs a prop's behaviour by propID when started. Prop 1 waits one second, then plays sprite
 * animation 1; other IDs do nothing. Init can be called again to rerun it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PropAI : MonoBehaviour {
	
	public int propID;
	
	private PackedSprite sprite;
	
	public List<MonsterAI> monsters=new List<MonsterAI>();

	// Use this for initialization
	void	Start	()	{
		sprite=sprite?sprite:GetComponent<PackedSprite>() as PackedSprite;
		Init();
	}
	
	public void	Init	()	{
		RunAI();
	}
	void	RunAI	()	{
		switch (propID) {
			case 1:
				StartCoroutine(WaitToBoom());
				break;
			
		}

	}
	IEnumerator WaitToBoom(){
		yield return new WaitForSeconds(1);
		sprite.PlayAnim(1);
	}
}

/*
 * Applies land-weapon damage once per collider: each Monster-tagged collider that enters is
 * recorded and sent GetLandWeaponHurt with the owning WeaponAI.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponCollision : MonoBehaviour {
	
	//说明： 在LandWeapon/Dusk/WeaponCollision_Bomb脚本挂载英雄Z的炸弹对象上
	public WeaponAI wa;
	
	public List<Collider> monsters=new List<Collider>();
	
	public void OnTriggerEnter(Collider c) {
		if(c&&c.tag=="Monster"&&!monsters.Contains(c)){
			monsters.Add(c);
			c.SendMessage("GetLandWeaponHurt",wa);
		}
	}
}

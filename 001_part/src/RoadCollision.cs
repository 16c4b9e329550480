/*
 * Tracks monsters inside the hero's trigger once the hero is built. A Monster-tagged collider is
 * added once, and the hero attacks from Wait or refreshes its targets; on exit the collider is
 * removed and the attack on it stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadCollision : MonoBehaviour {
	
	//说明： 3DText_RoadCollision脚本挂载每一个英雄对象上
	
	public HeroAI hero;//挂hero的脚本
	public Transform thisT;
	public List<Collider> monsters=new List<Collider>();
	
	public void OnTriggerEnter(Collider c) {
		if(hero&&hero.built&&c&&c.tag=="Monster"&&!monsters.Contains(c)){
			// Layer 27 colliders are skipped when the hero has zero airAttack and nonzero
			// landAttack.
			if(c.gameObject.layer==27&&hero.heroPro.airAttack==0&&hero.heroPro.landAttack!=0){
			}else{
				monsters.Add(c);
				if(hero.heroState==HeroAI.HeroState.Wait){
					hero.ToBeAttack();
				}else{
					hero.GetMonsters();
				}
			}
		}
	}
	
	public void OnTriggerExit(Collider c) {
		if(c.gameObject.layer==27&&hero.heroPro.airAttack==0&&hero.heroPro.landAttack!=0){
		}else{
			if(hero&&hero.built&&c&&c.tag=="Monster"&&monsters.Contains(c)){
				monsters.Remove(c);
				hero.StopAttack(c);
			}
		}
	}
}

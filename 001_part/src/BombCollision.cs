/*
 * On trigger entry, each Monster-tagged collider is recorded once; unless it is the hero's current
 * target, the monster indexed by its parsed name is hurt, scaled by cAOERate.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombCollision : MonoBehaviour {
	
	//说明：火雷怪物爆炸碰撞挂在 3DText_CollisionRing/Effect_Hurt_ring 对象上
	
	//The Self-Transfrom Component
	public Transform thisT;
	
	//The Self-Collider Component
	public Collider thisC;

	//hero
	public HeroAI hero;
	
	public List<Collider> monsters=new List<Collider>();
	
	public float cAOERate=1;
	public void OnTriggerEnter(Collider c) {	
		if(c&&c.tag=="Monster"&&!monsters.Contains(c)) {
			monsters.Add(c);
				if(c!=hero.tarMonster){
				int monIndex=int.Parse(c.name);
				
				hero.gr.monstersAI[monIndex].GetHurt(hero,cAOERate);
			}
		}
	}
}

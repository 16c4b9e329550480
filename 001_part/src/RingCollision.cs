/*
 * Keeps a hero's ring monster list using two trigger instances that both write to
 * mainCol.monsters. Entering mainCol or leaving secondCol adds a monster and starts or refreshes
 * the hero's attack. Leaving mainCol or entering secondCol removes it and stops attacking it.
 * Nothing happens before the hero is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class RingCollision : RoadCollision {
	
	//说明： 3DText_CollisionRing以此脚本挂载每一个英雄对象上
	
	public RingCollision mainCol;
	public RingCollision secondCol;
	
	public void OnTriggerEnter(Collider c) {
		if(this==mainCol&&hero&&hero.built&&c&&c.tag=="Monster"&&!mainCol.monsters.Contains(c)){
			mainCol.monsters.Add(c);
			if(hero.heroState==HeroAI.HeroState.Wait){
				hero.ToBeAttack();
			}else{
				hero.GetMonsters();
			}

		}else if(this==secondCol&&hero&&hero.built&&c&&c.tag=="Monster"&&mainCol.monsters.Contains(c)){
			
			mainCol.monsters.Remove(c);
			hero.StopAttack(c);

		}
	}
	
	
		public void OnTriggerExit(Collider c) {
		if(this==mainCol&&hero&&hero.built&&c&&c.tag=="Monster"&&mainCol.monsters.Contains(c)){
			mainCol.monsters.Remove(c);
			hero.StopAttack(c);

		}else if(this==secondCol&&hero&&hero.built&&c&&c.tag=="Monster"&&!mainCol.monsters.Contains(c)){
			mainCol.monsters.Add(c);
			if(hero.heroState==HeroAI.HeroState.Wait){
				hero.ToBeAttack();
			}else{
				hero.GetMonsters();
			}
		}
	}
}

/*
 * Starts ambient effects for the current map and lends out pooled effect sprites. At start,
 * GameControl.mapIndex picks the effect: maps 1 and 5 start rain and the map's watermark sprites,
 * map 2 loops falling leaves, map 7 starts slowMgr, and other maps start nothing. CreateEffect and
 * CreateSlowEffect hand out pool entries round-robin. RecoverSlowEffect hides a slow sprite and
 * parks it under slowDownParent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EffectControl : MonoBehaviour {
	public SpriteManager waterMgr;
	public RainManager rainMgr;
	public RainManager slowMgr;
	public GameObject[] waterParents;
	public Animation[] leaveAnis;
	public	PackedSprite[]	effectPool;
	private	int	effectIndex;
	
	public	PackedSprite[]	slowDownPool;
	private	int	slowDownIndex;
	public	Transform	slowDownParent;
	
	private	bool	isRun;
	
	private	List<int>	prevIndexs	=	new List<int>();
	// Use this for initialization
	void Start () {
		InitGameEffect();
		
		InitSceneEffect();
	}
	
	void InitSceneEffect(){
	}
	
	/// <summary>
	/// Inits the game effect.
	/// </summary>
	void InitGameEffect(){
		if(GameControl.mapIndex == 1){
			rainMgr.StartEffect();
			LoadWatermark();
		}
		else if(GameControl.mapIndex == 2){
			StartCoroutine(LoadLeaves());
		}
		else if(GameControl.mapIndex == 5){
			rainMgr.StartEffect();
			LoadWatermark();
		}
		else if(GameControl.mapIndex == 7){
			slowMgr.StartEffect();
		}
	}
	
	IEnumerator LoadLeaves(){
		while(true){
			prevIndexs.Clear();
			// Each burst plays distinct leaf animations 0.8 to 1.2 seconds apart, then rests 1 to
			// 2 seconds. The loop bound is re-rolled at every check, so a burst plays one to eight
			// animations, and leaveAnis needs at least eight entries for the redraw below to
			// finish.
			for(int j=0;j<Random.Range(5,9);j++){
				int curIndex	=	0;
				do{
					curIndex	=	Random.Range(0,leaveAnis.Length);
				}while(	isIn(curIndex)	);
					
				leaveAnis[curIndex].Play();
				prevIndexs.Add(curIndex);
				
				yield return new WaitForSeconds(Random.Range(0.8f,1.2f));
			}
			
			yield return new WaitForSeconds(Random.Range(1.0f,2.0f));
		}
	}
	/// <summary>
	/// Determines whether this instance is in the specified index.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is in the specified index; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='index'>
	/// If set to <c>true</c> index.
	/// </param>
	private	bool	isIn	(	int	index	)	{
		for(int	i1	=	0;i1<prevIndexs.Count;i1++)
		{
			if(	prevIndexs[	i1	]	==	index	)	return	true;
		}
		return	false;
	}
	
	//Loadwatermark
	void LoadWatermark(){
		// waterParents is indexed directly by map number; an empty slot skips the watermark setup.
		if(!waterParents[GameControl.mapIndex])return;
		
		waterParents[GameControl.mapIndex].SetActiveRecursively(true);
		Component[] waters=waterParents[GameControl.mapIndex].GetComponentsInChildren(typeof(PackedSprite));
		foreach(Component water in waters){
			(water as PackedSprite).manager=waterMgr;
			(water as PackedSprite).ReLoad();
			StartCoroutine((water.GetComponent(typeof(WaterEffect)) as WaterEffect).StartEffect());
		}
		waterMgr.ReInit();
	}
	
	/// <summary>
	/// Round-robin over slowDownPool: with three entries, successive calls return 0, 1, 2, 0,
	/// reusing an entry whether or not it was recovered.
	/// </summary>
	public	PackedSprite	CreateSlowEffect	(out Transform	cTf	)	{
		int	ei	=	slowDownIndex;
		slowDownIndex	++;
		if(slowDownIndex	>=	slowDownPool.Length	)	slowDownIndex	=	0;
		cTf	=	slowDownPool[ei].transform;
		return	slowDownPool[ei];
		
	}
	public	void	RecoverSlowEffect	(PackedSprite ps,Transform	pstf	)	{
		ps.Hide(true);		
		pstf.position	=	slowDownParent.position;
		pstf.parent	=	slowDownParent;
	}
	
	public	PackedSprite	CreateEffect	(out	Transform	cTf	)	{
		int	ei	=	effectIndex;
		effectIndex	++;
		if(effectIndex	>=	effectPool.Length	)	effectIndex	=	0;
		cTf	=	effectPool[ei].transform;
		return	effectPool[ei];
	}
	
}

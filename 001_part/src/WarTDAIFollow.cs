/*
 * Moves a monster along a waypoint path and keeps its sprite's facing and scale in step. Start
 * launches Patrol, which calls MoveTowards toward waypointPosition every frame while isStop is
 * false, plus a slower loop that calls FindPoint every searchWaypointFrequency seconds. isStop
 * starts true, so nothing moves until a PathComplete or PathCompleteAndMoveToFirst overload
 * supplies points and clears it. FindPoint advances curpoint near each waypoint, picks which
 * sprite in pss shows and whether it is flipped, and sends SelfDestroy when the path runs out or
 * the last point is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class WarTDAIFollow : MonoBehaviour {
	
	public WarTDNode wNode;
	public Command	command;
	public Transform thisTransform;
	public Transform spriteTransform;
	public float speed = 1f;
	/// <summary>
	/// Actual per-frame speed, recomputed in MoveTowards as speed times the depth scale and used on
	/// the following frame.
	/// </summary>
	public float nSpeed = 1f;
	public float pickNextWaypointDistance = 0.2f ;
	public float searchWaypointFrequency = 0.2f;
	/// <summary>
	/// When closer than this to the target, MoveTowards re-runs FindPoint instead of moving that
	/// frame.
	/// </summary>
	public float maxStop=0.1f;
	private Vector3 waypointPosition;	
	private int curpoint = 0;
	private Vector3 lastpointPosition;
	
	private float lastpointLength;
	

	
	private Vector3[] points;
	private float[] scales;
	
	
	/// <summary>
	/// Sprite variants indexed by playMonsterIndex; two-way monsters swap between entries 1 and 2
	/// by direction, so at least three entries are needed.
	/// </summary>
	public PackedSprite[] pss;
	public PackedSprite nowPs;
	public float moveMagnitude;
	/// <summary>
	/// True when the segment makes more than 90 degrees with +x; MoveTowards then turns the sprite
	/// 180 degrees about z.
	/// </summary>
	bool dir;
	
	private int pathLine;
	
	public MoveDir moveDir;//怪物是一向还是双向
	/// <summary>
	/// Set once the monster reaches the last point, so SelfDestroy is sent only once for that case.
	/// </summary>
	private bool isP;//是否逃离
	
	//设置多路径时的路径
	public void SetMonsterRunLine(int i){
		if(i!=0){
			points=wNode.mulPoints[i-1];
		}
	}
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	public int Curpoint{
		get{return curpoint;}
		set{curpoint=value;}
	}
	public int PathLine{
		get{return this.pathLine;}
	}
	
	public Vector3[] Points{
		get{return points;}
		set{points=value;}	
	}
	
	private bool isStop=true;
	/// <summary>
	/// Index into pss of the visible sprite; one-way monsters keep whatever value it has, and
	/// two-way monsters set it to 1 or 2.
	/// </summary>
	public int playMonsterIndex=1;
	
	IEnumerator Start ()
	{ 
		waypointPosition = thisTransform.position;
		
		command=Command.Stay;		
		
		StartCoroutine("Patrol");
		
		// The random delay of up to 0.3 seconds means followers created in the same frame do not
		// all run FindPoint on the same frames.
		yield return new WaitForSeconds(UnityEngine.Random.value*0.3f);
		
		while(true){
			FindPoint(curpoint);
			yield return new WaitForSeconds (searchWaypointFrequency);
		}
	}
	//第一格时
	public void PathCompleteAndMoveToFirst(){
		// Teleports to points[0] and faces the sprite toward points[1], so the path needs at least
		// two points; the current animation frame carries over to the chosen sprite, and
		// FindPoint(1) then targets the second point.
		if(!thisTransform){
			return;
		}
		if(wNode!=null){
			if(points==null){
				points = wNode.points;
			}
			scales=wNode.scales;
				thisTransform.position=points[0];
				waypointPosition=thisTransform.position;
				lastpointPosition = waypointPosition;
				Vector3 theOffset1=points[1]-lastpointPosition;
				int face1=0;
				float angle1=Vector3.Angle(new Vector3(1,0,0),theOffset1);
				int currentFrame=0;
				
				if(nowPs==null){
					currentFrame=0;
				}else{
					currentFrame=nowPs.GetCurAnim().GetCurPosition();
				}
				
				// Example: points[0]=(0,0,0) and points[1]=(-1,0,1) give z>0 and a 135 degree
				// angle, so dir is true and a two-way monster shows pss[2]; (1,0,-1) gives 45
				// degrees, dir false and pss[1].
				if(theOffset1.z>0){//从左向右
					if(angle1>90){//朝右	
						if(moveDir==MoveDir.Two){//往返的	
							dir=true;
							pss[1].Hide(true);
							pss[2].Hide(false);
							pss[2].PlayAnim(0,currentFrame);
							playMonsterIndex=2;
						}
						else{//单向的
							dir = true;						
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}
					}
					else{//朝左
						if(moveDir==MoveDir.Two){
							dir=false;
							pss[1].Hide(true);
							pss[2].Hide(false);
							pss[2].PlayAnim(0,currentFrame);
							playMonsterIndex=2;
						}
						else{//单向的
							dir = false;						
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}	
					}	
				}else{//从右向左
					if(angle1>90){
						if(moveDir==MoveDir.Two){
							playMonsterIndex=1;
							dir=true;
							pss[2].Hide(true);
							pss[1].Hide(false);
							pss[1].PlayAnim(0,currentFrame);
						}
						else{
							dir = true;
							pss[playMonsterIndex].PlayAnim(0,currentFrame);
						}
					}
					else{
						if(moveDir==MoveDir.Two){
							playMonsterIndex=1;
							dir=false;
							pss[2].Hide(true);
							pss[1].Hide(false);
							pss[1].PlayAnim(0,currentFrame);
						}
						else{
							dir = false;
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}
					}	
				}
				nowPs=pss[playMonsterIndex];	
				spriteTransform=pss[playMonsterIndex].transform;	
				lastpointLength = (theOffset1).sqrMagnitude;
				
				isStop = false;
				FindPoint(1);//指定点1	命令不能为Stay	
				command = Command.Walk;
		}
	}
	//主线被剿灭，启用忙碌格堵怪
	public void CheckAndResetAnim(){
		
		// Re-derives facing from the current position toward points[curpoint] without moving,
		// restarts animation 0 from its first frame, and passes the new dir to other components
		// through CheckEffectPos.
		Vector3 theOffset1=points[curpoint]-this.thisTransform.position;
		float angle1=Vector3.Angle(new Vector3(1,0,0),theOffset1);

	
		if(theOffset1.z>0){//从左向右
			if(angle1>90){//朝右	
				if(moveDir==MoveDir.Two){//往返的	
					dir=true;
					pss[1].Hide(true);
					pss[2].Hide(false);
					pss[2].PlayAnim(0);
					playMonsterIndex=2;
				}
				else{//单向的
					dir = true;						
					pss[playMonsterIndex].PlayAnim(0);	
				}
			}
			else{//朝左
				if(moveDir==MoveDir.Two){
					dir=false;
					pss[1].Hide(true);
					pss[2].Hide(false);
					pss[2].PlayAnim(0);
					playMonsterIndex=2;
				}
				else{//单向的
					dir = false;						
					pss[playMonsterIndex].PlayAnim(0);	
				}	
			}	
		}else{//从右向左
			if(angle1>90){
				if(moveDir==MoveDir.Two){
					playMonsterIndex=1;
					dir=true;
					pss[2].Hide(true);
					pss[1].Hide(false);
					pss[1].PlayAnim(0);
				}
				else{
					dir = true;
					pss[playMonsterIndex].PlayAnim(0);
				}
			}
			else{
				if(moveDir==MoveDir.Two){
					playMonsterIndex=1;
					dir=false;
					pss[2].Hide(true);
					pss[1].Hide(false);
					pss[1].PlayAnim(0);
				}
				else{
					dir = false;
					pss[playMonsterIndex].PlayAnim(0);	
				}
			}	
		}
		
		SendMessage("CheckEffectPos",dir,SendMessageOptions.DontRequireReceiver);
		
		nowPs=pss[playMonsterIndex];	
		spriteTransform=pss[playMonsterIndex].transform;	
		lastpointLength = (theOffset1).sqrMagnitude;
			
	}
	
	/// <summary>
	/// Starts walking along wNode.points unless points were already set, targeting point 0 from the
	/// current position.
	/// </summary>
	public void PathComplete(){
		if(wNode!=null){
			if(points==null){
				points = wNode.points;
			}
			scales=wNode.scales;
			isStop = false;
			FindPoint(0);
			command = Command.Walk;
		}
	}
	
	public void PathComplete(Vector3[] po,int ntpoint){
		if(wNode!=null){
			points =po;
			scales=wNode.scales;
			isStop=false;
			FindPoint(ntpoint);
			command = Command.Walk;
		}
	}
	
	public void PathComplete(int ntpoint){
		if(wNode!=null){
			if(points==null){
				points = wNode.points;
			}
			scales=wNode.scales;
			isStop=false;
			FindPoint(ntpoint);
			command = Command.Walk;
		}
	}
	
	public void PathCompleteAndMoveToFirst(Vector3[] tp){
		if(!thisTransform){
			return;
		}
		if(wNode!=null){
			points =tp;
			scales=wNode.scales;
				thisTransform.position=points[0];
				waypointPosition=thisTransform.position;
				lastpointPosition = waypointPosition;
				Vector3 theOffset1=points[1]-lastpointPosition;
				int face1=0;
				float angle1=Vector3.Angle(new Vector3(1,0,0),theOffset1);
				int currentFrame=0;
				
				if(nowPs==null){
					currentFrame=0;
				}else{
					currentFrame=nowPs.GetCurAnim().GetCurPosition();
				}
				
				
				if(theOffset1.z>0){//从左向右
					if(angle1>90){//朝右	
						if(moveDir==MoveDir.Two){//往返的	
							
							dir=true;
							pss[1].Hide(true);
							pss[2].Hide(false);
							pss[2].PlayAnim(0,currentFrame);
							playMonsterIndex=2;
						}
						else{//单向的
							dir = true;						
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}
					}
					else{//朝左
						if(moveDir==MoveDir.Two){
							
							dir=false;
							pss[1].Hide(true);
							pss[2].Hide(false);
							pss[2].PlayAnim(0,currentFrame);
							playMonsterIndex=2;
						}
						else{//单向的
							dir = false;						
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}	
					}	
				}else{//从右向左
					if(angle1>90){
						if(moveDir==MoveDir.Two){
							playMonsterIndex=1;
							dir=true;
							pss[2].Hide(true);
							pss[1].Hide(false);
							pss[1].PlayAnim(0,currentFrame);
						}
						else{
							dir = true;
							pss[playMonsterIndex].PlayAnim(0,currentFrame);
						}
					}
					else{
						if(moveDir==MoveDir.Two){
							playMonsterIndex=1;
							dir=false;
							pss[2].Hide(true);
							pss[1].Hide(false);
							pss[1].PlayAnim(0,currentFrame);
						}
						else{
							dir = false;
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}
					}	
				}
				nowPs=pss[playMonsterIndex];	
				spriteTransform=pss[playMonsterIndex].transform;	
				lastpointLength = (theOffset1).sqrMagnitude;
				
				isStop = false;
				FindPoint(1);//指定点1	命令不能为Stay	
				command = Command.Walk;
		}
	}
	
	/// <summary>
	/// Unlike the other overloads, this leaves isStop unchanged, so FindPoint does nothing until
	/// the follower is already running or ResumeMove is called; command still becomes Walk.
	/// </summary>
	public void PathComplete(Vector3[] tpoints,float[] tscales,int ntpoint){
		if(wNode!=null){
			points=tpoints;
			scales=tscales;
			FindPoint(ntpoint);
			command = Command.Walk;
		}
	}
	
	public IEnumerator Patrol () {
		while (true) 
		{	if(!isStop){
				MoveTowards(waypointPosition);	
			}
			yield return 0;
		}
	}
	
	
	public virtual void FindPoint(int cpoint){
		if(isStop||wNode==null){
			return;
		}
		curpoint = cpoint;
		// With no points, an empty array or curpoint past the end, the monster holds position and
		// stops; SelfDestroy is sent only when the path has more than one point.
		if (points == null||points.Length==0||curpoint>=points.Length) {
			lastpointPosition = waypointPosition;
			waypointPosition = thisTransform.position;
			if(points!=null&&points.Length>1){//一格的保生时出错
				SendMessage("SelfDestroy");
			}
			Stop();
			return;
		}else if(points.Length==1){
			lastpointPosition = waypointPosition;
			waypointPosition = points[0];
			lastpointLength=(waypointPosition-lastpointPosition).sqrMagnitude;
			command=Command.Walk;
			return;
		}
		command=Command.Walk;

		waypointPosition = points[curpoint];
		
		Vector3 pos=waypointPosition;//当前目标点
		pos.y=thisTransform.position.y;//等高
		if(curpoint<points.Length-1){
			// Reaching an intermediate point advances curpoint, recomputes facing for the new
			// segment and recurses, so several points within reach are passed in one call.
			if ((thisTransform.position-pos).sqrMagnitude<(pickNextWaypointDistance*pickNextWaypointDistance)) {//如果到达下个格子的话				
				lastpointPosition = waypointPosition;
				curpoint++;
				
				Vector3 theOffset=points[curpoint]-lastpointPosition;
				float angle=Vector3.Angle(new Vector3(1,0,0),theOffset);
				int currentFrame=0;
				if(nowPs==null){
					currentFrame=0;
				}else{
					// The next frame of the current sprite's animation is passed to PlayAnim, so
					// the walk cycle continues across a sprite swap instead of restarting.
					currentFrame=nowPs.GetCurAnim().GetCurPosition()+1;
				}
				if(theOffset.z>0){//从左向右
					if(angle>90){//朝右	
						if(moveDir==MoveDir.Two){//往返的	
							
							dir=true;
							pss[1].Hide(true);
							pss[2].Hide(false);
							
							pss[2].PlayAnim(0,currentFrame);
							playMonsterIndex=2;
						}
						else{//单向的
							dir=true;						
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}
					}
					else{//朝左
						if(moveDir==MoveDir.Two){
							
							dir=false;
							pss[1].Hide(true);
							pss[2].Hide(false);
							pss[2].PlayAnim(0,currentFrame);
							playMonsterIndex=2;
						}
						else{//单向的
							dir = false;						
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}	
					}	
				}else{//从右向左
					if(angle>90){
						if(moveDir==MoveDir.Two){
							playMonsterIndex=1;
							dir=true;
							pss[2].Hide(true);
							pss[1].Hide(false);
							pss[1].PlayAnim(0,currentFrame);
						}
						else{
							dir = true;
							pss[playMonsterIndex].PlayAnim(0,currentFrame);
						}
					}
					else{
						if(moveDir==MoveDir.Two){
							playMonsterIndex=1;
							dir=false;
							pss[2].Hide(true);
							pss[1].Hide(false);
							pss[1].PlayAnim(0,currentFrame);
						}
						else{
							dir = false;
							pss[playMonsterIndex].PlayAnim(0,currentFrame);	
						}
					}	
				}

				SendMessage("CheckEffectPos",dir,SendMessageOptions.DontRequireReceiver);
				
				nowPs=pss[playMonsterIndex];
				
				spriteTransform=pss[playMonsterIndex].transform;	
				lastpointLength = (theOffset).sqrMagnitude;
				FindPoint(curpoint);
			}
		}else if ((thisTransform.position-pos).sqrMagnitude<(0.3f*0.3f)&&!isP){//防止monster到达最后只有一帧时再寻路，遗漏刀口的情况
			isP=true;
			print("小鬼子跑了一个");
			SendMessage("SelfDestroy");
		}
	}
	/// <summary>
	/// Stop halts movement and sets Stay; ResumeMove only clears isStop, and command stays Stay
	/// until the next FindPoint sets Walk.
	/// </summary>
	public void Stop(){
		isStop=true;
		command=Command.Stay;
	}
	
	public void ResumeMove(){
		isStop=false;
	}
	
	public void MoveTowards (Vector3 position)
	{
		Vector3 offset=position-thisTransform.position;
		float tmp=offset.sqrMagnitude;
		// Near the target, this frame is spent on FindPoint instead of moving.
		if(tmp<(maxStop*maxStop)){//到达继续下个点
			FindPoint(curpoint);		
			return;
		}
		
		
			// LookAt only aims the forward Translate; rotation is then reset so the object itself
			// never turns, and facing comes from the sprite flip.
			thisTransform.LookAt(position);
		Vector3 mp=Vector3.forward*nSpeed*Time.deltaTime;
		thisTransform.Translate(mp);	
		thisTransform.eulerAngles=Vector3.zero;
		spriteTransform.eulerAngles=dir?new Vector3(0,0,180):Vector3.zero;
		// Scale comes from the z position through wNode, and nSpeed is scaled by the same factor,
		// so a monster at half scale moves at half speed.
		float scaleValue=wNode.GetScaleByHeroZ(thisTransform.position.z);
		thisTransform.localScale=new Vector3(scaleValue,scaleValue,scaleValue);	
		nSpeed=scaleValue*speed;
		// Squared remaining distance, measured before this frame's move, divided by the squared
		// segment length and subtracted from curpoint: curpoint 3, remaining squared 1 and segment
		// squared 4 give 2.75, rising toward 3.
		moveMagnitude=curpoint-tmp/lastpointLength;
	}

	public enum Command
	{
		Stay,
		Walk,
		
	}
	
	public enum MoveDir
	{
		One,
		Two,
		
	}
}

using UnityEngine;

/// <summary>
/// 地雷点。A mine spot: free while its collider is enabled. A dragged mine is laid here; subPS
/// shows the laid mine until it goes off. The marker quad shows free spots while a mine is dragged.
/// </summary>
public class MineRef : MonoBehaviour {
	
	public	GameRef	gr;
	public	PackedSprite	subPS;
	public	GUIQuadObj	marker;
	
	void	onGUIUp	(Touch	touch)	{
		if(!TouchBuild.wTarget	||	TouchBuild.wTarget.propId	!=	2)	return;
		if(collider.enabled)	{
			gr.skillCtr.PlaceMine(this);
			WeaponAI.CostAWeapon(2);
			gr.uiGame.UpdatePropCount(2);
		}
		TouchBuild.CancelBuild();
		gr.buildPosByMap[GameControl.mapIndex].BroadcastMessage("HideMinePlace");
	}
	
	void	ShowMinePlace	()	{
		if(collider.enabled)	BuildRef.SetAlpha(marker,	1);
	}
	
	void	HideMinePlace	()	{
		BuildRef.SetAlpha(marker,	0);
	}
}

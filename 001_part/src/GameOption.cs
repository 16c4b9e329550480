using UnityEngine;

/// <summary>
/// 暂停按钮。A touch pauses the battle (GameControl.PauseGame) or, when paused, runs it again at
/// the player's game speed.
/// </summary>
public class GameOption : MonoBehaviour {
	
	public	GameRef	gr;
	
	public	void	onGUIDown	(Touch	touch)	{
		if(Time.timeScale	!=	0)	{
			gr.gameCtr.PauseGame();
			print("[Game]:暂停");
		}	else	{
			gr.gameCtr.ModifyUVWH(gr.uiGame.RunObj,	UIList.uiList["stop"]	as	UIProperty);
			Time.timeScale	=	GameControl.gameSpeed;
			print("[Game]:继续");
		}
	}
}

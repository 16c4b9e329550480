using UnityEngine;

public class UIAchievement {
	
	/// <summary>
	/// Unlocks achievement n of the current game key once; later calls leave it as it is.
	/// </summary>
	public	static	void	CheckedAndUnlockAchievement	(int	n)	{
		string	key	=	DataDictionary.gameKey	+	"_Achievement"	+	n;
		if(PlayerPrefs.HasKey(key))	return;
		PlayerPrefs.SetInt(key,	1);
		MonoBehaviour.print("[Achievement]:成就" + n + "已解锁！");
	}
}

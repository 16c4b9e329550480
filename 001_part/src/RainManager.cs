using UnityEngine;

/// <summary>
/// A looping map effect (rain, or the slow field): StartEffect shows its sprites and plays them.
/// </summary>
public class RainManager : MonoBehaviour {
	
	public	PackedSprite[]	sprites;
	public	bool	isRunning;
	
	public	void	StartEffect	()	{
		isRunning	=	true;
		gameObject.SetActiveRecursively(true);
		foreach(PackedSprite	ps	in	sprites)	{
			ps.Hide(false);
			ps.PlayAnim(0);
		}
	}
}

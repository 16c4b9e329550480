using UnityEngine;
using System.Collections;

/// <summary>
/// 水纹。A water mark that plays its ripple again every one to three seconds.
/// </summary>
public class WaterEffect : MonoBehaviour {
	
	public	PackedSprite	ps;
	
	public	IEnumerator	StartEffect	()	{
		ps.Hide(false);
		while(true)	{
			ps.PlayAnim(0);
			yield return new WaitForSeconds(Random.Range(1.0f,	3.0f));
		}
	}
}

/*
 * Init registers the sprite with GameRef's build sprite manager; CancelTarget destroys the object
 * unless confirmRemove has been set.
 */
using UnityEngine;
public class RemoveAI : MonoBehaviour {
	
	public GameRef gr;
	public PackedSprite ps;
	public Transform thisT;	
	
	public bool	confirmRemove	=	false;
		
	public void	Init	()	{
		gr	=	GameObject.Find("GameRef").GetComponent<GameRef>()	as	GameRef;
		ps.managed	=	true;
		ps.manager	=	gr.buildManager;
		gr.buildManager.AddSprite(ps);
	}		
	
	public void	CancelTarget	()	{
		if(!confirmRemove)	Destroy(gameObject);
	}
}

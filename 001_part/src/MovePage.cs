using UnityEngine;

/// <summary>
/// 图鉴翻页。The field menu shows one page of pages at a time; InitFieldMenu goes back to the first.
/// </summary>
public class MovePage : MonoBehaviour {
	
	public	GameObject[]	pages;
	
	public	void	InitFieldMenu	()	{
		for(int	i	=	0;	i	<	pages.Length;	i++)	{
			pages[i].SetActiveRecursively(i	==	0);
		}
	}
}

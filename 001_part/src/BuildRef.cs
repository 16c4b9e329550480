using UnityEngine;

/// <summary>
/// 英雄建造点。A build spot: a dragged hero is built here when the spot is free and the money
/// is enough, the remove marker takes the hero away again. The marker quad shows free spots while
/// a hero is dragged.
/// </summary>
public class BuildRef : MonoBehaviour {
	
	public	GameRef	gr;
	public	TouchBuild	thisTB;
	public	GUIQuadObj	marker;
	
	void	onGUIUp	(Touch	touch)	{
		if(TouchBuild.target	&&	thisTB.heroStandOn	==	null)	{
			int	id	=	TouchBuild.target.heroId;
			if(gr.gameCtr.totalMoney	>=	HeroProperty.costList[id])	{
				gr.gameCtr.ModifyMoney(-HeroProperty.costList[id]);
				ResumeHeroBuild(id);
			}
			TouchBuild.CancelBuild();
			TouchBuild.showHeroPlace	=	false;
			gr.buildPosByMap[GameControl.mapIndex].BroadcastMessage("HideBuiltPoint");
			gr.oneTB.SetBtnsTintAlpha(true,	0);
		}	else	if(TouchBuild.rTarget	&&	thisTB.heroStandOn	!=	null)	{
			TouchBuild.rTarget.confirmRemove	=	true;
			TouchBuild.rTarget.transform.position	=	transform.position;
			gr.heroCtr.heros.Remove(thisTB.heroStandOn);
			Destroy(thisTB.heroStandOn.gameObject);
			thisTB.heroStandOn	=	null;
			TouchBuild.CancelBuild();
			print("[Build]:英雄移除于 " + name);
		}
	}
	
	/// <summary>Builds the hero on this spot without paying for it.</summary>
	public	void	ResumeHeroBuild	(int	heroId)	{
		HeroAI	hero	=	gr.heroCtr.SpawnHero(heroId);
		hero.transform.position	=	transform.position;
		hero.built	=	true;
		thisTB.heroStandOn	=	hero;
		gr.heroCtr.heros.Add(hero);
		print("[Build]:英雄" + heroId + " 建造于 " + name);
	}
	
	void	ShowBuiltPoint	()	{
		if(thisTB.heroStandOn	==	null)	SetAlpha(marker,	1);
	}
	
	void	HideBuiltPoint	()	{
		SetAlpha(marker,	0);
	}
	
	/// <summary>Sets only the alpha of a quad's tint.</summary>
	public	static	void	SetAlpha	(GUIQuadObj	quad,	float	alpha)	{
		Color	c	=	quad.Tint;
		quad.Tint	=	new Color(c.r,	c.g,	c.b,	alpha);
	}
}

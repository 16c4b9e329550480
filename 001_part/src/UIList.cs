using UnityEngine;
using System.Collections;
using System.Xml;

/// <summary>
/// Loads the atlas file Resources/UIList/{fileName} into the shared uiList, name -> UIProperty.
/// Each entry reads &lt;item name="stop" x="0" y="0" w="64" h="64"/&gt;.
/// </summary>
public class UIList : MonoBehaviour {
	
	public	static	Hashtable	uiList	=	new Hashtable();
	
	public	string	fileName;
	
	void	Awake	()	{
		TextAsset	list	=	Resources.Load("UIList/"	+	fileName)	as	TextAsset;
		if(!list)	return;
		XmlDocument	doc	=	new XmlDocument();
		doc.LoadXml(list.text);
		foreach(XmlElement	item	in	doc.GetElementsByTagName("item"))	{
			UIProperty	ui	=	new UIProperty();
			ui.uv	=	new Vector2(float.Parse(item.GetAttribute("x")),	float.Parse(item.GetAttribute("y")));
			ui.width	=	int.Parse(item.GetAttribute("w"));
			ui.height	=	int.Parse(item.GetAttribute("h"));
			uiList[item.GetAttribute("name")]	=	ui;
		}
	}
}

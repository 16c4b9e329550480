/*
 * Loads up to two saved user profiles from PlayerPrefs, shows their names as GUI text and enables
 * or disables the user-selection menu buttons to match. Most public methods return at once unless
 * this component is the one held in the static cmdAd, so only that instance changes the shared
 * state. That state lives in UIMain's static fields: userNames, textObjs, userCount,
 * selectTextObj, isLoad and selectIndex. Each profile is stored as a slot key under "Game{n}_Key",
 * with its name under "{key}_UserName".
 */
using UnityEngine;

public class AutomaticDetection : MonoBehaviour 
{
	public GUIManager gui;
	public UIMain uiMain;
	public MovePage mp;
	
	public int initTime=1;//调用次数
	public bool runChildFunction;
	
	/// <summary>
	/// Shared gate: methods that test it act only on the instance stored here.
	/// </summary>
	public static AutomaticDetection cmdAd=null;
	
	//只实现某个条件下的检测
	public int initCondition=0;//触发检测类型
	public string detectionName;//检测脚本
	public string initName;
	
	public MainMenu[] detectionMM;
	public GameObject[] detectionObj;
	public GUIQuadObj[] detectionObjs;
	public TouchMoveConfig tmc;
	private bool isRun=false;
	[HideInInspector]
	public int listCount=0;
	
	private TextMesh[] texts;
	private ModelProperty[] mProperties;
	
	public SoundButton[] soundButtons;
	
	public Font nameFont;
	private Color nameColor=new Color(0,0,0,1);
	
	public void ReLoadMovePage()
	{
		if(this!=cmdAd){return;}
		
		mp.InitFieldMenu();
	}
	
	public void CheckSelectMenu()
	{
		if(this!=cmdAd){return;}
		
		//场景菜单菜单选中状态检查
		Command.CheckAnalysisMenuName("-SelectMenu",detectionObj[0]);
	}
	
	/// <summary>
	/// Unlike its neighbours, this method has no cmdAd check, so it runs on any instance.
	/// </summary>
	public void CheckMainMenu()
	{
		//主菜单选中状态检查
		Command.CheckAnalysisMenuName("MainMenu_Back",detectionObj[0]);
	}
	
	public void LoadOptions()
	{
		//音乐、音效值
		soundButtons[0].SendMessage(detectionName);
		soundButtons[1].SendMessage(detectionName);
	}
	
	/////////////////////////////////////////选择用户
	public void LoadSelectUser()
	{
		if(this!=cmdAd){return;}
		
		//需要取得当前用户
		string tempKey=PlayerPrefs.HasKey("Game"+UIMain.selectIndex+"_Key")?PlayerPrefs.GetString("Game"+UIMain.selectIndex+"_Key"):string.Empty;
		
		print("ReName：当前用户的key："+tempKey);
		
		//Key的名字是必须有的
		string nameKey=PlayerPrefs.HasKey(tempKey+"_UserName")?PlayerPrefs.GetString(tempKey+"_UserName"):string.Empty;
		UIMain.selectTextObj=LoadSelectUserName();
		
		//只有开启快捷键的时候，才会使用原有的名字
		UIMain.selectTextObj.Text=UIMain.isEditorName?nameKey:string.Empty;
	}
	
	public void UnLoadSelectUser()
	{
		if(this!=cmdAd){return;}
		
		//选择完用户，不需要显示
		if(UIMain.selectTextObj){UIMain.selectTextObj.Enabled=false;}
	}
	
	public void UnLoadUsers()
	{
		if(this!=cmdAd){return;}
		
		print("UnLoadUsers...");
		
		// The limit of two matches the two profile slots that LoadUsers fills.
		for(int i=0;i<2;i++)
		{
			if(UIMain.textObjs[i]){UIMain.textObjs[i].Enabled=false;}
		}
		
		uiMain.UnLoadSelect();
	}
	
	public void UpdateUsers()
	{
		//选择菜单中...
		
		print("更新用户列表...");
		
		LoadUsers();
	}
	
	public void LoadUsers()
	{
		if(this!=cmdAd){return;}
		
		//如果用户存在，就显示名称,注意一定要设定为2个，否则就闹笑话了
		ResetTexts();
		for(int i=0;i<2;i++)
		{
			// Slots are numbered from 1, so i=0 reads "Game1_Key" and i=1 reads "Game2_Key".
			string tempKey=PlayerPrefs.HasKey("Game"+(i+1)+"_Key")?PlayerPrefs.GetString("Game"+(i+1)+"_Key"):string.Empty;
			
			print("当前用户的key："+tempKey);
			
			//Key的名字是必须有的
			UIMain.userNames[i]=PlayerPrefs.HasKey(tempKey+"_UserName")?PlayerPrefs.GetString(tempKey+"_UserName"):string.Empty;
			
			print("key的名字："+UIMain.userNames[i]);
			
			//字符有效，并且key也有效
			if(UIMain.userNames[i]!=null&&UIMain.userNames[i]!=string.Empty)//有效
			{
				UIMain.userCount++;
				UIMain.textObjs[i]=LoadUserName(UIMain.userNames[i],i);
			}
		}
		
		// With both slots taken, detectionMM[0] is tinted half grey and its tag is changed from
		// "MainMenu" to "Untagged".
		if(UIMain.userCount==2)
		{
			detectionMM[0].obj.Tint=new Color(0.5f,0.5f,0.5f,1);
			detectionMM[0].tag="Untagged";
		}
		else
		{
			detectionMM[0].obj.Tint=new Color(1,1,1,1);
			detectionMM[0].tag="MainMenu";
		}
		
		//自动载入...
		if(UIMain.isLoad&&UIMain.selectIndex>0)
		{
			// Auto-load runs once, since isLoad is cleared here; usedIndex is 1-based, so
			// usedIndex 1 picks selectButtons[0].
			print("AutoLoad UserMenu..."+UIMain.selectIndex);
			
			UIMain.isLoad=false;
			
			print(UIMain.usedIndex);
			uiMain.selectButtons[UIMain.usedIndex-1].Cmd_InitChooseControl();
			// Rename is enabled first and then disabled again when DataDictionary.gameKey is
			// empty.
			uiMain.UpateClickButtons(1,true);//都要可用//刷新重命名
			if(DataDictionary.gameKey==string.Empty){uiMain.UpateClickButtons(1,false);}//新用户重命名取消
		}
		
		uiMain.UpdateSelectButtons();
		
		if(UIMain.userCount==0)//无法选择游戏
		{
			uiMain.UpateClickButtons(0,false);//选择游戏
			uiMain.UpateClickButtons(1,false);//重命名
			uiMain.UpateClickButtons(2,false);//删除
			uiMain.UpateClickButtons(3,false);//游戏板
			
			uiMain.CloseAllSelect();//隐藏所有选中
		}
		else
		{
			// Rename (index 1) is not set in this branch, so it keeps whatever state the auto-load
			// step left.
			uiMain.UpateClickButtons(0,true);//选择游戏
			uiMain.UpateClickButtons(2,true);//删除
			uiMain.UpateClickButtons(3,true);//游戏板
		}
	}
	
	public void ResetTexts()
	{
		UIMain.userCount=0;
		
		//取消显示
		foreach(GUITextObj t in UIMain.textObjs)
		{
			if(t){ t.Text=string.Empty;t.Enabled=false;}
		}
	}
	
	private GUITextObj LoadUserName(string str,int index)
	{
		// User rows use text slots 1 and 2, while the selected-user label uses slot 10.
		GUITextObj t=gui.ptrTextMgr.GetGUIText(index+1);
		t.Text=(index+1)+". "+str;

		t.SetFormat(nameFont,TextAlignment.Center,TextAnchor.LowerLeft,1f,4f);
		
		//名字位置需要根据屏幕尺寸设置？
		if(Screen.width==480)
		{
			t.Location=new Vector2(60,287+index*38);
		}
		else
		{
			t.Location=new Vector2(220,157+index*60);	
		}
		
		t.TextMaterial.color=nameColor;
		// User rows go on layer 9, while the selected-user label uses layer 8.
		t.gameObject.layer=9;
		t.GUIDepth=-25;
		
		t.Enabled=true;
		
		return t;
	}
	
	private GUITextObj LoadSelectUserName()
	{
		GUITextObj t=gui.ptrTextMgr.GetGUIText(10);

		t.SetFormat(nameFont,TextAlignment.Center,TextAnchor.MiddleCenter,1f,4f);
		
		//名字位置需要根据屏幕尺寸设置？
		if(Screen.width==480)
		{
			t.Location=new Vector2(240,245);
		}
		else
		{
			t.Location=new Vector2(427,105);	
		}
		
		t.TextMaterial.color=nameColor;
		t.gameObject.layer=8;
		
		t.GUIDepth=-25;
		
		t.Enabled=true;
		
		return t;
	}
}

using UnityEngine;

/// <summary>
/// 数据字典。在全局中含有一个全局标识
/// 并未实现数据库系统
/// </summary>
public class DataDictionary : MonoBehaviour {
	public static string	gameKey;
	//lsit of keys in playerprefs
	public static	string[]	dataNames	=	new string[]{
		"_Normal_HasSave",	//普通模式保存的数据
		"_Endless_HasSave",//无尽时保存的数据
		"_UserName"	,//文件名
		"_EP",	//能源点
		"_Money"	,//金钱
		"_Level",	//剿灭的怪物，小于100就不显示第一类炮击界面
		"_Hero",	//英雄的数据，1111,表示1到4号英雄是否挂载
		"_Monster"	//不像monster的索引怪物是monster的序号代表怪物死亡，1代表存活		
	};
	
	/**********************************************************New game scene setting*/
	public	static	string	NewKey	(){
		string	_newKey	=	string.Empty;
		do
		{
			_newKey	=	Random.Range(1000,10000).ToString();
		}while(IsUsed(_newKey));
		
		PlayerPrefs.SetString("Game_Key",_newKey);
		LoadDefaultSettings(_newKey);
		
		return	_newKey;
	}
	
	public	static	bool	IsUsed	(	string	key	)	{
		// Checks only slots 1 to 3.
		for(int	i	=1;i<4;i++){
			if(	PlayerPrefs.HasKey(		"Game" +i +"_Key"	)	&&	PlayerPrefs.GetString("Game"+i+"_Key")==key	)	return	true;
		}
		return	false;
	}
	
	
	//初始化游戏保存数据
	
	/// <summary>
	/// Initializes the data
	/// </summary>
	/// <param name='keyName'>
	/// Key name.
	/// </param>
	public	static	void	InitData	(	string	keyName	)	{
		PlayerPrefs.SetInt(		keyName + "_Money",	0	);
		PlayerPrefs.SetInt(		keyName + "_EP",	0	);
		PlayerPrefs.SetInt(		keyName + "_Level",	1	);
	}
	/// <summary>
	/// Initializes the data from name
	/// </summary>
	/// <param name='keyName'>
	/// KeyName.
	/// </param>
	/// <param name='userName'>
	/// UserName.
	/// </param>
	public	static	void	InitData	(	string	keyName,		string	userName	)	{
		PlayerPrefs.SetString(	keyName + "_UserName",	userName	);
		PlayerPrefs.SetInt(		keyName + "_Money",	0	);
		PlayerPrefs.SetInt(		keyName + "_EP",	0	);
		PlayerPrefs.SetInt(		keyName + "_Level",	1	);
	}
	////////////////////////////////////////////////////Destroy
	
	/// <summary>
	/// Destroies the game data.
	/// </summary>
	/// <param name='keyName'>
	/// Key name.
	/// </param>
	public	static	void	DestroyData	(	string	keyName	)	{
		
		string	_compile	=	string.Empty;
		
		for(int i=0;i<dataNames.Length;i++)
		{
			_compile	=	keyName	+	dataNames[i];
			
			if(	PlayerPrefs.HasKey(	_compile	)	)
			{
				print("[DataDictionary]:正在删除数据"	+	_compile);
				PlayerPrefs.DeleteKey(	_compile	);
			}
			else
			{
				print("警告！[DataDictionary]:未发现 "	+	_compile	+	" 数据...");
			}
		}
		print(	"[DataDictionary]: " + keyName + " 所属数据清除完毕！"	);
	}
	
	////////////////////////////////////UpdateDataTeam
	/**
	保存被删除的游戏存档后数据保证数据统一性
	*/
	/// <summary>
	/// Updates the data team.
	/// </summary>
	/// <param name='index'>
	/// Index.
	/// </param>
	public	static	void	UpdateDataTeam	(	int	index	)	{
		for(int	i1=index	;	(i1	<=	3)	;	i1	=	i1	+	1)
		{
			string	_key	=	(	PlayerPrefs.HasKey(	"Game" + (i1 + 1)	+"_Key"	)	)	?	(	PlayerPrefs.GetString("Game"	+	(	i1	+	1	)	+	"_Key"	)	)	:	string.Empty;
			PlayerPrefs.SetString(	"Game" + i1 + "_Key",	_key	);
		}
	}
	
	/// <summary>
	/// Loads the default settings.
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	public	static	void	LoadDefaultSettings	(string	key	)	{
		if(!PlayerPrefs.HasKey( key + "_Prop1")){
			PlayerPrefs.SetInt(key + "_Prop1",1);
		}
		if(!PlayerPrefs.HasKey( key + "_Prop2")){
			PlayerPrefs.SetInt(key + "_Prop2",1);
		}
		if(!PlayerPrefs.HasKey( key + "_Prop3")){
			PlayerPrefs.SetInt(key + "_Prop3",1);
		}
		PlayerPrefs.SetInt(key + "_EP",0);
	}
}

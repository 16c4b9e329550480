/*
 * Runs a store screen that shows the player's EP balance and the owned count of each prop as
 * number displays, spends EP on props, and requests paid EP packs through the current Android
 * activity. Balances live in PlayerPrefs under DataDictionary.gameKey plus "_EP" and "_Prop1",
 * "_Prop2" and so on; the ep field is only a cached copy that InitMoney reloads. Each display is
 * rebuilt by destroying the previous object before calling Command.InitMultiObj again. PayForEP
 * and PayResult form a pair: isPayEP blocks a second request until PayResult receives result 1 or
 * 2.
 */
using UnityEngine;

public class UIStory : MonoBehaviour {
	
	public GUIQuadMgr guiMgr;
	
	public MainMenu moneyText;
	
	public MainMenu[] propCounts;
	
	public MainMenu[] propCosts;
	public GUIQuadObj[] epMenus;
	
	/// <summary>
	/// 新增内购按钮特效选择
	/// </summary>
	public GUIQuadObj epSelectMenu;
	
	public GUIQuadObj[] buttons;
	
	public int[] propCost;

	private GameObject moneyParentObj;
	/// <summary>
	/// One slot per prop holds the object returned for that prop's count display, at index prop
	/// number minus one. Because UpdatePropCount loops over propCounts.Length, propCounts can hold
	/// at most three entries.
	/// </summary>
	private GameObject[] propParentObjs = new GameObject[3];
	/// <summary>
	/// Cached EP balance, refreshed from PlayerPrefs by InitMoney; BuyProp checks costs against
	/// this value.
	/// </summary>
	private int ep;

	[HideInInspector]
	public string _UIReadyHeros = string.Empty;
	/// <summary>
	/// Any value other than "MainMenu_Back" makes InitButtons disable the first two buttons.
	/// </summary>
	public static string prevScene = "MainMenu_Back";
	/// <summary>
	/// EP granted per pack, indexed by pack number minus one, so epID 1 to 3 maps to 1000, 2200 and
	/// 6500. The same amount also forms the product string sent to payment.
	/// </summary>
	public static int[] GetEP = new int[] {1000,2200,6500};
	/// <summary>
	/// Entries 0 to 2 are shown beside the packs, and entry 3 fills every DollarCount9 slot. The
	/// field is static, so the replacement made in Start stays in place for later instances.
	/// </summary>
	public static int[] CostDollar = new int[] {0,1,4,9};

	public MainMenu[] EPCount;
	
	public MainMenu thisMM;

	public GUIQuadObj resObj;

	public MainMenu[] DollarCount;
	
	
	public MainMenu[] DollarCount9;
	
	
	/// <summary>
	/// EP购买成功的EP
	/// </summary>
	public int epID = 1;
	
	/// <summary>
	/// 确定是否是EP购买中。
	/// </summary>
	private bool isPayEP = false;
	
	/// <summary>
	/// EP购买成功后用的EP计数器(防止中途点击了购买键)。
	/// </summary>
	private int payEpIndex = 0;
	
	void Start(){
		// Replacing the array here must happen before InitBuyEP reads it further down.
		if (Multilingual.Language == "en") 
		{
			CostDollar = new int[]{1,3,9,9};		
		}
		
		InitMoney();
		UpdatePropCount();
		InitPropCost();
		
		InitButtons();
		
		InitBuyEP();
	}
	
	void InitButtons(){
		
		if(prevScene != "MainMenu_Back"){
			
			
			// The saved ready-heroes string is read and its key is then deleted, so it is consumed
			// only once.
			if(PlayerPrefs.HasKey(DataDictionary.gameKey+"_UIReadyHeros")){
				_UIReadyHeros = PlayerPrefs.GetString(DataDictionary.gameKey+"_UIReadyHeros");
				PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_UIReadyHeros");
			}
			
			// Each of the first two buttons gets its art swapped through an xml key and is then
			// disabled.
			Command.UpdateMenusByXml(buttons[0], "achievement-3");
			buttons[0].Enabled = false;
			
			Command.UpdateMenusByXml(buttons[1], "field-guide-3");
			buttons[1].Enabled = false;
			print ("[Store]:按钮禁用完毕！");
		}
		
	}
	
	public void InitPropCost(){
		// propCost needs at least as many entries as propCosts.
		for(int i = 0; i < propCosts.Length; i ++){
			Command.InitMultiObj(guiMgr, propCosts[i], propCost[i], 23);
		}
	}
	
	public void InitBuyEP() {
		// DollarCount9 is indexed at i and i+3, so three EP menus need six DollarCount9 entries (0
		// to 5). EPCount and DollarCount need one entry per menu.
		for(int i = 0; i < epMenus.Length; i ++) {
			Command.InitMultiObj(guiMgr, EPCount[i], GetEP[i], 30);
			Command.InitMultiObj(guiMgr, DollarCount[i], CostDollar[i], 30);
			Command.InitMultiObj(guiMgr, DollarCount9[i], CostDollar[3], 30);
			Command.InitMultiObj(guiMgr, DollarCount9[i+3], CostDollar[3], 30);
		}
	}

	/// <summary>
	/// Buies the prop.
	/// </summary>
	/// <param name='propIndex'>
	/// 道具编号
	/// </param>
	public void BuyProp(int propIndex){
		// propIndex is 1-based: prop 1 uses propCost[0] and the key "_Prop1". A missing key reads
		// as 0.
		int _tempPropCount = PlayerPrefs.GetInt(DataDictionary.gameKey+"_Prop" + propIndex);
		// The purchase is refused with sound 0 when the cached EP is below the cost or the prop
		// count has already reached 99. Nothing is saved in either case.
		if(ep < propCost[propIndex - 1]){
			Sounds.GameSound[0].Play ();
			print ("[商城]:道具" + propIndex + " 购买失败！");
			return;
		}
		if (_tempPropCount >= 99) {
			Sounds.GameSound[0].Play ();
			print ("[商城]:道具" + propIndex + " 购买失败！");
			return;
		}
		
		// Example: with 500 EP and a cost of 200, 300 is saved. InitMoney then reloads that stored
		// value, so the display matches it.
		ep = ep - propCost[propIndex - 1];
		PlayerPrefs.SetInt(DataDictionary.gameKey+"_EP", ep);
		
		PlayerPrefs.SetInt (DataDictionary.gameKey+"_Prop"+ propIndex, _tempPropCount+1);
		UpdatePropCount (propIndex, _tempPropCount+1);
		InitMoney();
		
		Sounds.GameSound[7].Play ();
	}
	
	/// <summary>
	/// Changes the EP select.
	/// </summary>
	/// <param name='epIndex'>
	/// Ep index.
	/// </param>
	public void ChangeEPSelect (int epIndex) {
		// epIndex is 1-based, so pack 1 moves the highlight onto epMenus[0].
		epSelectMenu.Location = epMenus[epIndex-1].Location;
		epID = epIndex;
	}
	
	public void PayForEP () {
		
		// The snapshot in payEpIndex fixes which pack is credited even if epID changes before the
		// result arrives. MainMenu.isRun stays false until PayResult receives 1 or 2.
		if(!isPayEP){
			isPayEP = true;
			payEpIndex = epID;
			MainMenu.isRun = false;
			if (Multilingual.Language == "en") {
				using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
						// This calls CallPayment on the current Unity activity with a product
						// string. For example, epID 2 sends "ep2200" under "en", while the "ko"
						// branch sends "EP2200".
						jo.Call("CallPayment", "ep" + GetEP[payEpIndex - 1]);
					}
				}
				return;
			} else if (Multilingual.Language == "ko") {
				using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")){
						jo.Call("CallPayment", "EP" + GetEP[payEpIndex - 1]);
					}
				}
				return;
			}
		}
	}
	
	public void PayResult (string resultStr) {
		// int.Parse throws on non-numeric text before any flag changes.
		int result = int.Parse (resultStr);
		// Results are ignored unless a request is pending. Any result other than 1 or 2 leaves
		// isPayEP set.
		if(isPayEP) {
			if(result == 1) {
				if (Multilingual.Language == "en") {
					// On success under "en", the result menu is shown and resObj takes the UV and
					// size of the entry keyed by its xmlName. The failure branch uses animNames[0]
					// instead.
					thisMM.AnalysisMenu("[+BuyResult]");
					UIProperty ui = UIList.uiList[resObj.xmlName] as UIProperty;
					ModifyUVWH(resObj, ui);
				}
				StartCoroutine(CysatoMessage.SendMessageToCysato(GetEP[payEpIndex - 1]));

				print ("付款成功，您购买的商品为 :  " + GetEP[payEpIndex - 1] + " EP ！");
				
				// The pack amount is added to the stored EP, or the key is created when it is
				// absent. For example, 300 stored plus the 1000 pack gives 1300.
				if(PlayerPrefs.HasKey(DataDictionary.gameKey+"_EP")) {
					int _tempEP = PlayerPrefs.GetInt(DataDictionary.gameKey+"_EP");
					PlayerPrefs.SetInt(DataDictionary.gameKey+"_EP", _tempEP + GetEP[payEpIndex - 1]);
				}
				else {
					PlayerPrefs.SetInt(DataDictionary.gameKey+"_EP", GetEP[payEpIndex - 1]);
				}
				
				print ("您当前的EP为 " + PlayerPrefs.GetInt(DataDictionary.gameKey+"_EP"));
				
				InitMoney();
				
				MainMenu.isRun = true;
				isPayEP = false;
			}
			else if (result == 2) {
				if (Multilingual.Language == "en") {
					thisMM.AnalysisMenu("[+BuyResult]");
					UIProperty ui = UIList.uiList[resObj.animNames[0]] as UIProperty;
					ModifyUVWH(resObj, ui);
				}
				print ("付款失败，您想购买的商品为 :  " + GetEP[payEpIndex - 1] + " EP ！");
				isPayEP = false;
				MainMenu.isRun = true;
			}
		}
	}

	/// <summary>
	/// Updates the prop count.
	/// </summary>
	void UpdatePropCount(){
		// The loop starts at 1 because prop keys are 1-based.
		for(int i = 1; i <= propCounts.Length; i ++){
			int _tempPropCount = PlayerPrefs.GetInt(DataDictionary.gameKey+"_Prop" + i);
			DestroyProp(i - 1);
			propParentObjs[i-1] = Command.InitMultiObj(guiMgr, propCounts[i - 1], _tempPropCount, 40f);
		}
	}
	
	/// <summary>
	/// Updates the prop count.
	/// </summary>
	/// <param name='propIndex'>
	/// 道具编号
	/// </param>
	void UpdatePropCount(int propIndex, int count){
		// Only the one prop's display is rebuilt, using the count just saved.
		DestroyProp(propIndex-1);
		propParentObjs[propIndex-1] = Command.InitMultiObj(guiMgr, propCounts[propIndex - 1], count, 40f);
	}
	
	void InitMoney(){
		// The old display is destroyed first, so only one money display exists at a time.
		DestroyMoney();
		
		if(PlayerPrefs.HasKey(DataDictionary.gameKey+"_EP")){
			print("玩家总EP：(UI)"+ PlayerPrefs.GetInt(DataDictionary.gameKey+"_EP"));
		}
		
		ep = PlayerPrefs.HasKey(DataDictionary.gameKey+"_EP") ? PlayerPrefs.GetInt(DataDictionary.gameKey+"_EP") : 0;		
		moneyParentObj = Command.InitMultiObj(guiMgr, moneyText, ep, 30);
	}
	
	void DestroyProp(int index){
		if(propParentObjs[index] != null){
			// Child quads are hidden before Destroy, because Destroy only takes effect after the
			// current frame.
			Component[] _coms = propParentObjs[index].GetComponentsInChildren(typeof(GUIQuadObj));
			foreach(Component com in _coms){
				(com as GUIQuadObj).Visible = false;
			}
			Destroy(propParentObjs[index]);
			propParentObjs[index] = null;
		}
	}
	
	void DestroyMoney(){
		if(moneyParentObj != null){
			Component[] _coms = moneyParentObj.GetComponentsInChildren(typeof(GUIQuadObj));
			foreach(Component com in _coms){
				(com as GUIQuadObj).Visible = false;
			}
			Destroy(moneyParentObj);
			moneyParentObj = null;
		}
	}

	/// <summary>
	/// Copies the UV, width and height from a UI list entry onto the quad.
	/// </summary>
	public void ModifyUVWH(GUIQuadObj obj, UIProperty ui) {
		obj.UV = ui.uv;
		obj.Width = ui.width;
		obj.Height = ui.height;
	}
}

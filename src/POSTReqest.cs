/*
 * Builds the server's request parameters and applies its replies to GLOBAL. Each builder returns a
 * dictionary whose "p" entry selects the server action. SerGetReq or SerJson turns that dictionary
 * into text, and WaitForGet appends it to GLOBAL.url_srv. Replies are key=value pairs, separated
 * by '>' for ParseReq or '&' for ParseReqTournament. ChangeParam then converts each pair into
 * GLOBAL fields by key, so the order of pairs in one reply decides which write lands last. Other
 * components create their own instance just to call the builders and ParseReq.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

public class POSTReqest : MonoBehaviour
{
	/// <summary>
	/// Only the length of this array (22) is used, as the wrap point in pozNew.
	/// </summary>
	private int[] test_reel1=new int[]{1,4,1,2,1,6,1,3,1,2,1,5,1,2,1,6,1,4,1,3,1,5};
	
	public List<int> win_line;
	public int curr_lvl;
	/// <summary>
	/// Assigned only in Update. It stays null until an instance attached to a scene object has run
	/// a frame, and instances made with new never run Update.
	/// </summary>
	public static POSTReqest instance;
	public int[] win_combo;
	

	void Start()
	{
		curr_lvl=GLOBAL.getLevelNumber();
	}
	void Update(){
		instance=this;
	}
	public string SerJson(Dictionary<string, string> dic){
		string j="{";
		// Keys and values are inserted as they are, so {p:1, userID:abc} becomes
		// {"p":"1","userID":"abc"}. An empty dictionary gives "{}".
		string fin=string.Join(",", dic.Select(x => '"'+x.Key+'"'+":"+'"'+x.Value+'"'  ).ToArray());
		return j+fin+"}";
	}
	public string SerGetReq(Dictionary<string, string> dic){
		string j="?";
		// {p:6, start:0} becomes "?p=6&start=0". No URL encoding is applied.
		string fin=string.Join("&", dic.Select(x => x.Key+"="+x.Value).ToArray());
		// Spaces are removed from the whole string, values included, so an operating system text
		// like "Android OS 9" is sent as "AndroidOS9".
		fin = fin.Replace(" ", string.Empty);
		return j+fin;
	}
	
	//User login
	public Dictionary<string, string> UserLogin(){
		Dictionary<string,string> dic=new Dictionary<string, string>();
		dic.Add("p","1");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		dic.Add("systemType",SystemInfo.operatingSystem);
		// FBflag carries the stored facebookID when logged in, "1" when logged in with no stored
		// ID, and "0" otherwise. GLOBAL.facebookID is reloaded from PlayerPrefs first.
		if(Facebook.Unity.FB.IsLoggedIn){
			GLOBAL.facebookID = PlayerPrefs.GetString("facebookID");
			if(GLOBAL.facebookID.Length>0){
				dic.Add("FBflag",GLOBAL.facebookID);
			}
			else{
				dic.Add("FBflag","1");}
		} 
		else {
			dic.Add("FBflag","0");
		}
		return dic;
	}

	public Dictionary<string, string> UserPurchase(string purchaeseType, int status){
		Dictionary<string,string> dic=new Dictionary<string, string>();
		dic.Add("p","3");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		dic.Add("typePurchase",purchaeseType);
		dic.Add("statusPurchase",Convert.ToString(status));
		return dic;
	}

	public Dictionary<string, string> UserBonus(){
		Dictionary<string,string> dic=new Dictionary<string, string>();
		dic.Add("p","4");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		dic.Add("getBonus","1");
		return dic;
	}
	
	public Dictionary<string, string> UserCheckBonus(){
		Dictionary<string,string> dic=new Dictionary<string, string>();
		dic.Add("p","6");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		return dic;
	}
	
	public Dictionary<string, string> UserSpeen(int line, int bet){
		Dictionary<string,string> dic=new Dictionary<string, string>();
		dic.Add("p","2");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		dic.Add("selectLine",Convert.ToString(line));
		dic.Add("selectBet",Convert.ToString(bet));
		dic.Add("machine",Convert.ToString(GLOBAL.selectedTheme));
		dic.Add("auto",Convert.ToString(GLOBAL.autoSpin));
		return dic;
	}

	public Dictionary<string, string> BonusSecond(int bet,int line){ //--bonus gra 2
		Dictionary<string,string> dic=new Dictionary<string,string>();
		dic.Add("p","5");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		dic.Add("selectBet",Convert.ToString(bet));
		dic.Add("selectLine",Convert.ToString(line));
		return dic;
	}
	public Dictionary<string, string> ThirdBonus(int bet,int win_card,int flag){ //--bonus gra 3 karty
		Dictionary<string,string> dic=new Dictionary<string,string>();
		// Uses the same p=6 as UserCheckBonus; the start, selectBet and win_card fields set it
		// apart. CardTouchListener sends start=0 on opening and start=1 with the final win.
		dic.Add("p","6");
		dic.Add("start",Convert.ToString(flag));
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		dic.Add("selectBet",Convert.ToString(bet));
		dic.Add("win_card",Convert.ToString(win_card));
		return dic;
	}


	public Dictionary<string, string> UserTournament(int bet,int win){
		Dictionary<string,string> dic=new Dictionary<string, string>();
		// During free spins, bet and win are both reported as 0. This builder has no "p" entry.
		if(GLOBAL.freeSpin >0) {bet=0; win=0;}
		dic.Add("user_id",SystemInfo.deviceUniqueIdentifier);
		dic.Add("bet",Convert.ToString(bet));
		dic.Add("win",Convert.ToString(win));
		if(Facebook.Unity.FB.IsLoggedIn)
		{
			GLOBAL.facebookID = PlayerPrefs.GetString("facebookID");
			if(GLOBAL.facebookID.Length>0){
				dic.Add("facebookId",GLOBAL.facebookID);
			}
			else{
				dic.Add("facebookId","1");}
		} 
		else {
			dic.Add("facebookId","0");
		}
		return dic;
	}

	public Dictionary<string, string> UserBets(){
		Dictionary<string,string> dic=new Dictionary<string,string>();
		dic.Add("p","10");
		dic.Add("machine",Convert.ToString(GLOBAL.selectedTheme));
		return dic;
	}
	
	public Dictionary<string, string> UserShops(){
		Dictionary<string,string> dic=new Dictionary<string,string>();
		dic.Add("p","shop");
		return dic;
	}

	public Dictionary<string, string> UserAdshow(){
		Dictionary<string,string> dic=new Dictionary<string,string>();
		dic.Add("p","ad");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		return dic;
	}

	public Dictionary<string, string> UserOnMachineAdshow(){
		Dictionary<string,string> dic=new Dictionary<string,string>();
		dic.Add("p","adm");
		dic.Add("userID",SystemInfo.deviceUniqueIdentifier);
		return dic;
	}

	public void sendGetReq(string data){
		string url=GLOBAL.url_srv;

		Debug.Log ("data = "+url+data);
		// StartCoroutine needs this instance to be an active component on a scene object.
		StartCoroutine(WaitForGet(data));
	}
	private IEnumerator WaitForGet(string data){ //Pobranie danych od serwera
		WWW www = new WWW (GLOBAL.url_srv+data);
		yield return www;
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			ParseReq(www.text);
		} else {
			// On failure, GLOBAL is left as it was and only the no-connection message is shown.
			NoConnect.instance.Show("Server not \navailable");
			Debug.Log ("WWW Error: " + www.error);
		}
	}
	public void ParseReqTournament(string data){
		string[] data1;
		string[] data2;
		
		if (data.Length>0){
			data1=data.Split('&');
			foreach (string s in data1) {	
				data2=s.Split('=');
				// Every pair must contain '='. A segment without one makes data2[1] throw, and any
				// text after a second '=' is dropped.
				ChangeParam(data2[0], data2[1]);
			}	
		}	
	}

	public void ParseReq(string data){//Parsowanie tablicy klucz-wartość otrzymany z serwera
		string[] data1;
		string[] data2;

		if (data.Length>0){
			// "totalCoins=1500>exp=20" applies totalCoins first and then exp. An empty reply is
			// skipped, but an empty segment, such as one left by a trailing '>', has no '=' and
			// throws.
			data1=data.Split('>');
			foreach (string s in data1) {	
				data2=s.Split('=');
				ChangeParam(data2[0], data2[1]);
			}	
		}	
	}
	public void ChangeParam(string key, string vol){
		string[] charsToRemove = new string[] { " ", "[", "]" };

		List<int> winMoney = new List<int>();
		// Unknown keys fall through to default and are ignored. Numeric conversions throw
		// FormatException on text that is not a number.
		switch (key){
		case "winer":
			GLOBAL.prizePool=Convert.ToInt32(vol);
			break;
		case "ADcounter":
			// The ad counter is only updated outside the two game scenes.
			if(Application.loadedLevelName != GLOBAL.nameGameScence && Application.loadedLevelName != GLOBAL.nameGameScence2)
				GLOBAL.adCounter=Convert.ToInt32(vol);
			break;
		case "MachADcounter": //liczy reklamki o Machines
			GLOBAL.machineLoadVideoAdCounter = Convert.ToInt32(vol);
			Debug.Log("MachineAD counter: " + GLOBAL.machineLoadVideoAdCounter );
			break;
		case "num_shop":
			if(Application.loadedLevelName != GLOBAL.nameGameScence && Application.loadedLevelName != GLOBAL.nameGameScence2)
				GLOBAL.numberShop=Convert.ToInt32(vol);
			break;
		case "info": //wysłanie info o ilości coinów za X reklam
			GLOBAL.infoStringShop=vol;
			break;
		case "items_shop": //Items shop
			// Expects a flat list of five fields per item: a name, then four integers. For "[['a',
			// 1, 2, 3, 4]]", splitting on commas and trimming brackets, spaces and quotes gives
			// item_shop["a"] = {1,2,3,4}. The raw text is also saved to PlayerPrefs.
			if (vol.Length > 3) //wypelnianie itemow ze shopu z serwera
			{
				GLOBAL.item_shop.Clear();
				PlayerPrefs.SetString("items_shop", vol);
				string[] items = new string[0]; ;
				items = vol.Trim (new char[]{'[', ']', ' '}).Split (new char[]{','});
				
				Debug.Log ("item lengh = " + items.Length);
				for (int i = 0; i < items.Length/5; i++) {
					string item_vol = items [i * 5].Trim (new char[]{'[', ']', ' ', '\''});
					Debug.Log (item_vol);
					int[] test = new int[4];
					for (int ii = 0; ii < 4; ii++) {
						test [ii] =Convert.ToInt32 (items [i * 5 + ii + 1].Replace("[","").Trim (new char[]{'[', ']', ' '}));
						Debug.Log (test [ii]);
						}
					GLOBAL.item_shop.Add (item_vol, test);
				
					} 
				// Pads the list to six entries and keeps the last server item at the end. With 3
				// items: remove the last (2 left), add None0..None2 (5), then re-add the last item
				// (6). If no complete five-field group was parsed, Count is 0 and Last() throws.
				if (GLOBAL.item_shop.Count < 6) {
					
					string lastKeyV = GLOBAL.item_shop.Last().Key;
					int[] lastValue = GLOBAL.item_shop.Last().Value;
					
					GLOBAL.item_shop.Remove(GLOBAL.item_shop.Last().Key);

					int b = 5 - GLOBAL.item_shop.Count;
					for (int i = 0; i < b; i++) {
						int[] test = new int[4];
						GLOBAL.item_shop.Add ("None"+i, test);
											}
					GLOBAL.item_shop.Add(lastKeyV, lastValue);


					}
				
				}
			
			// Runs even when the list was not rebuilt, so shopItemsForPurchase is always refilled
			// from item_shop's current keys in order.
			int shopIndex = 0;
			foreach (string pair in GLOBAL.item_shop.Keys)
			{
				GLOBAL.shopItemsForPurchase[shopIndex] =  pair;
				shopIndex++;
			}
			break;
		case "daily_log"://shop wypelnia wartoœæi czasowych fejkowych
			GLOBAL.firstLoginDailyBonusPurchaseTimer=Convert.ToInt32(vol);
			break;
		case "bets":
			// "1,2,5" becomes {1,2,5}. int.Parse accepts surrounding spaces but not brackets.
			GLOBAL.bets=Array.ConvertAll(vol.Split(new char[]{','}), int.Parse);
			break;
		case "in_tournament":
			// Only the value 1 counts as true.
			if(Convert.ToInt32(vol)==1){
				GLOBAL.in_tournament=true;
			}
			else{
				GLOBAL.in_tournament=false;
			}
			break;
		case "timer":
			GLOBAL.timer=Convert.ToInt32(vol);
			break;
		case "tournament":
			Debug.Log ("vol = " +  vol);
			if(vol.Length > 3)
			{
				// Strips brackets and fills a 4×3 grid row by row, with element m = i*3 + j. At
				// least 12 numbers are needed. Values of 3 characters or fewer use the fixed
				// default list below.
				GLOBAL.tournament = new long[4, 3];
				long[] myArray = new long[0];
				string vol_nawiasy=vol.Replace("[", string.Empty);
				myArray=Array.ConvertAll(vol_nawiasy.Replace("]", string.Empty).Split(new char[]{','}), long.Parse);
				
				int m=0;
				for(int i=0;i<4;i++){
					for(int j=0;j<3;j++){
						GLOBAL.tournament[i,j]=myArray[m];
						m++;
					}
				}
			}
			else
			{
				GLOBAL.tournament = new long[4, 3];
				long[] myArray = new long[0];
				vol="[[0, 100, 0], [0, 1, 0], [0, 2, 0], [0, 3, 0]]";
				string vol_nawiasy=vol.Replace("[", string.Empty);
				myArray=Array.ConvertAll(vol_nawiasy.Replace("]", string.Empty).Split(new char[]{','}), long.Parse);
				
				int m=0;
				for(int i=0;i<4;i++){
					for(int j=0;j<3;j++){
						GLOBAL.tournament[i,j]=myArray[m];
						m++;
					}
				}
			}
			break;
		case "win_combo":
			string win_combo_nawiasy=vol.Replace("[", string.Empty);
			win_combo=Array.ConvertAll(win_combo_nawiasy.Replace("]", string.Empty).Split(new char[]{','}), int.Parse);
			// The parsed array is kept both on this instance and in GLOBAL.
			GLOBAL.win_combo = win_combo;
			break;
		case "nedge":
			// Cleared first, so a value like "[]" of 2 characters or fewer leaves an empty array.
			GLOBAL.nedge=new int[0];
			if(vol.Length > 2)
			{
				string Nedge_nawiasy=vol.Replace("[", string.Empty);
				int[] nedgeArray=Array.ConvertAll(Nedge_nawiasy.Replace("]", string.Empty).Split(new char[]{','}), int.Parse);
				GLOBAL.nedge=nedgeArray;
			}
			break;
		case "purchase":
			GLOBAL.first_login=Convert.ToInt32(vol);
			break;
		case "totalCoins":
			GLOBAL.totalCredit = Convert.ToInt32(vol);
            // Persisted to PlayerPrefs only when a non-zero theme is selected.
            if (GLOBAL.selectedTheme != 0)
            {
				PlayerPrefs.SetInt("GameMoneyForSlot", Convert.ToInt32(vol));
            }
			break;
		case "exp":
			GLOBAL.exp=Convert.ToInt32(vol);
			break;
		case "bonus":
			if(Convert.ToInt32(vol)>0){
				GLOBAL.bonus=true;
			}
			else{
				GLOBAL.bonus=false;
			}
			break;
		case "bonusFlag": // Wysyła tutaj jakiś nowy boolean
                // The comparison is case-sensitive and inverted: exactly "True" stores 0, and any
                // other value stores 1.
                if (vol == "True")
                {
                    PlayerPrefs.SetInt("IsBonusGiven", 0); 
                }
                else
                {
                    PlayerPrefs.SetInt("IsBonusGiven", 1); 
                }
                break;
		case "coins":
			GLOBAL.bonusCoins=Convert.ToInt32(vol);
			GLOBAL.CurrentWin = GLOBAL.bonusCoins;
			GLOBAL.ADcoins = GLOBAL.bonusCoins;
			break;
		case "lvl":
			GLOBAL.setLevelNumber(Convert.ToInt32(vol));
			break;
		case "lvlup":
			// A positive value is subtracted from totalCredit. If totalCoins came earlier in the
			// same reply, the subtraction applies to that new total.
			int lvlup=Convert.ToInt32(vol);
			if(lvlup>0){
				GLOBAL.bonusCoins=lvlup;
				GLOBAL.isLvlUp=true;
				GLOBAL.totalCredit-=GLOBAL.bonusCoins;
			}
			break;
		case "reel":
			// Needs at least three comma-separated positions. Each one is moved on by pozNew.
			GLOBAL.reel1=pozNew(Convert.ToInt32(vol.Split(new char[]{','})[0]));
			GLOBAL.reel2=pozNew(Convert.ToInt32(vol.Split(new char[]{','})[1]));
			GLOBAL.reel3=pozNew(Convert.ToInt32(vol.Split(new char[]{','})[2]));
			break;
		case "win_line": //przyjecie parametru z serwera
				GLOBAL.win_l=new int[0];
				if(vol.Length>3)
				{
				// Keeps only the keys of the map. "{3: 150, 7: 40}" yields {3, 7}, and
				// Convert.ToInt32 accepts the leading space in " 7". Values of 3 characters or
				// fewer leave an empty array.
				string wylicz=vol.Trim(new char[]{'{', '}', ' '});
				string[] data1=wylicz.Split(new char[]{','});
				foreach (string s in data1) {	
					winMoney.Add(Convert.ToInt32(s.Split(new char[]{':'})[0]));
					}
				GLOBAL.win_l=winMoney.ToArray();	
				}	
		break;
		case "free_spin":
			// The old count is saved before it is overwritten, so lastFreeSpin and freeSpin hold
			// consecutive values.
			GLOBAL.lastFreeSpin=GLOBAL.freeSpin;
			GLOBAL.freeSpin=Convert.ToInt32(vol);
			break;
		case "secondBonus":
			GLOBAL.secBonus=Convert.ToInt32(vol);
			break;
		case "winCoins":
			GLOBAL.tournamentWinCoins = Convert.ToInt32(vol);
			break;
		case "111explvl":
			GLOBAL.xpString = vol;
			break;
		case "cards": //PoziomZero

			// Unlike nedge, a short value leaves the previous GLOBAL.win_cards in place.
			if (vol.Length>2)
			{
				int[] myArray = new int[0];
				string Nedge_nawiasy=vol.Replace("[", string.Empty);
				myArray=Array.ConvertAll(Nedge_nawiasy.Replace("]", string.Empty).Split(new char[]{','}), int.Parse);
				GLOBAL.win_cards=myArray;
			}
			break;
		default:
			break;
		}
	}
	public int pozNew(int a){
		// Moves position a forward 25 steps and wraps at 22. For a in 0–21 this equals (a + 25)
		// mod 22, so 0 becomes 3 and 20 becomes 1.
		for(int i=0;i<25;i++){
			a++;
			if(a>=test_reel1.Length)
				a=0;
		}
		return a;

	}
}

/*
 * Turns string keys into English or Chinese display text for a Unity game, picking the language
 * from a saved player choice or, if none is saved, from the device language. Each public constant
 * is a key, and Msg_ary pairs each key with its English and Chinese text. Get scans that table by
 * key and returns the column that matches the current systemLanguage. Get_Lang_Name and Lang_Path
 * group the enum values the same way, so the three Chinese variants count as Chinese and
 * everything else counts as English. All members are static and share only the PlayerPrefs entry
 * "SystemLanguage", which the systemLanguage setter writes and every read consults.
 */
using UnityEngine;

public class TLang
{
	/// <summary>
	/// Each LABEL_ and MSG_ constant is both the name callers use and the exact string that Get
	/// compares against column 0 of Msg_ary. A constant's value can change freely as long as its
	/// table row refers to the constant rather than a literal. For these first two rows the table
	/// repeats the key as the English text, so English players see "GooglePlay" and "GuestPlay"
	/// verbatim.
	/// </summary>
	public const string LABEL_GooglePlay = "GooglePlay";
	public const string LABEL_GusetPlay = "GuestPlay";
	public const string LABEL_ChallengePlay = "ChallengePlay";	
	public const string LABEL_BattlePlay = "BattlePlay";
	public const string LABEL_AssemblyFactory = "AssemblyFactory";
	public const string LABEL_LeaderBoard = "LeaderBoard";
	public const string LABEL_FreeChip = "FreeChip";
	public const string LABEL_Achievement = "Achievement";
	public const string LABEL_RateUs = "RateUs";
	public const string LABEL_ProFile = "ProFile";	
	public const string LABEL_Exit = "Exit";
	public const string LABEL_Cancel = "Cancel";
	
	public const string LABEL_ProFile_Image = "ProFile_Image";
	public const string LABEL_Social_Image = "Social_Image";
	public const string LABEL_Album_Image = "Album_Image";
	public const string LABEL_Camera_Image = "Camera_Image";
	public const string LABEL_NickName = "NickName";
	public const string LABEL_Sex = "Sex";
	public const string LABEL_Female = "Female";
	public const string LABEL_Male = "Male";
	
	public const string LABEL_Retry = "Retry";
	public const string LABEL_Buy = "Buy";
	public const string LABEL_Use = "Use";
	public const string LABEL_Used = "Used";
	public const string LABEL_MaxLevel = "MaxLevel";
	public const string LABEL_Upgrade = "Upgrade";
	public const string LABEL_BuyFirst = "BuyFirst";
	public const string LABEL_Next = "Next";
	public const string LABEL_Back = "Back";
	public const string LABEL_MainMenu = "MainMenu";
	public const string LABEL_Close = "Close";
	public const string LABEL_Update = "Update";
	public const string LABEL_Buy_Coin = "Buy_Coin";
	public const string LABEL_Free_Coin = "Free_Coin";
	public const string LABEL_Options = "Options";
	public const string LABEL_Challenge = "Challenge"; //挑戰	
	public const string LABEL_Day = "Day";
	public const string LABEL_Week = "Week";
	public const string LABEL_AllTime = "AllTime";
	public const string LABEL_Congratulation = "Congratulation"; //恭喜	
	public const string LABEL_Bonus = "Bonus"; //獎勵
	public const string LABEL_NoBonus = "NoBonus";
	public const string LABEL_BestTime = "BestTime";
	public const string LABEL_ChallengeTime = "ChallengeTime";	
	/// <summary>
	/// From here some key values carry a "LABEL_" or "MSG_" prefix and others do not; this has no
	/// effect on lookup, because only the values themselves are compared.
	/// </summary>
	public const string LABEL_JoyStack_Mode = "LABEL_JoyStack_Mode";
	public const string LABEL_KeyPad_Mode = "LABEL_KeyPad_Mode";
	public const string LABEL_Restart_Game = "LABEL_Restart_Game";
	public const string LABEL_Retry_Game = "LABEL_Retry_Game";
	public const string LABEL_Giveup = "LABEL_Giveup";
	public const string LABEL_Get_Bonus = "LABEL_Get_Bonus";
	
	#region Achievements
	/// <summary>
	/// Twenty Name/Memo pairs. Their table rows give the key itself as the English text and a
	/// numbered generic phrase as the Chinese text, so in English Get(Achievement_Name3) returns
	/// "Achievement_Name3".
	/// </summary>
	public const string Achievement_Name1 = "Achievement_Name1";
	public const string Achievement_Memo1 = "Achievement_Memo1";
	public const string Achievement_Name2 = "Achievement_Name2";
	public const string Achievement_Memo2 = "Achievement_Memo2";
	public const string Achievement_Name3 = "Achievement_Name3";
	public const string Achievement_Memo3 = "Achievement_Memo3";	
	public const string Achievement_Name4 = "Achievement_Name4";
	public const string Achievement_Memo4 = "Achievement_Memo4";
	public const string Achievement_Name5 = "Achievement_Name5";
	public const string Achievement_Memo5 = "Achievement_Memo5";
	public const string Achievement_Name6 = "Achievement_Name6";
	public const string Achievement_Memo6 = "Achievement_Memo6";
	public const string Achievement_Name7 = "Achievement_Name7";
	public const string Achievement_Memo7 = "Achievement_Memo7";
	public const string Achievement_Name8 = "Achievement_Name8";
	public const string Achievement_Memo8 = "Achievement_Memo8";
	public const string Achievement_Name9 = "Achievement_Name9";
	public const string Achievement_Memo9 = "Achievement_Memo9";
	public const string Achievement_Name10 = "Achievement_Name10";
	public const string Achievement_Memo10 = "Achievement_Memo10";
	public const string Achievement_Name11 = "Achievement_Name11";
	public const string Achievement_Memo11 = "Achievement_Memo11";
	public const string Achievement_Name12 = "Achievement_Name12";
	public const string Achievement_Memo12 = "Achievement_Memo12";
	public const string Achievement_Name13 = "Achievement_Name13";
	public const string Achievement_Memo13 = "Achievement_Memo13";
	public const string Achievement_Name14 = "Achievement_Name14";
	public const string Achievement_Memo14 = "Achievement_Memo14";
	public const string Achievement_Name15 = "Achievement_Name15";
	public const string Achievement_Memo15 = "Achievement_Memo15";
	public const string Achievement_Name16 = "Achievement_Name16";
	public const string Achievement_Memo16 = "Achievement_Memo16";
	public const string Achievement_Name17 = "Achievement_Name17";
	public const string Achievement_Memo17 = "Achievement_Memo17";
	public const string Achievement_Name18 = "Achievement_Name18";
	public const string Achievement_Memo18 = "Achievement_Memo18";
	public const string Achievement_Name19 = "Achievement_Name19";
	public const string Achievement_Memo19 = "Achievement_Memo19";
	public const string Achievement_Name20 = "Achievement_Name20";
	public const string Achievement_Memo20 = "Achievement_Memo20";
	#endregion

	/// <summary>
	/// Message keys. The texts for MSG_Achievement_Get_Coin and MSG_Get_Bonus_Coin contain a {0}
	/// slot, and Get returns that text without filling it.
	/// </summary>
	public const string MSG_ExitGame = "ExitGame";
	public const string MSG_Discount = "Discount";
	public const string MSG_Watch_Video = "Watch_Video";
	public const string MSG_Like_US = "Like_US";
	public const string MSG_Free = "Free";
	public const string MSG_None_Data = "None_Data";
	public const string MSG_Day_LeaderBoard = "Day_LeaderBoard";
	public const string MSG_Week_LeaderBoard = "Week_LeaderBoard";
	public const string MSG_AllTime_LeaderBoard = "AllTime_LeaderBoard";
	public const string MSG_Achievement_NotFind = "MSG_Achievement_NotFind";
	public const string MSG_Achievement_Error0 = "MSG_Achievement_Error0";
	public const string MSG_Achievement_Error1 = "MSG_Achievement_Error1";
	public const string MSG_Achievement_Get_Coin = "MSG_Achievement_Get_Coin";	
	public const string MSG_Stage_Level_Not_Open = "MSG_Stage_Level_Not_Open";	
	public const string MSG_User_Car_Is_Buyed = "MSG_User_Car_Is_Buyed";
	public const string MSG_User_Insufficient_Coin = "MSG_User_Insufficient_Coin";
	public const string MSG_User_Buy_Car_Successed = "MSG_User_Buy_Car_Successed";	
	public const string MSG_User_Car_NoNeed_Upgrade = "MSG_User_Car_NoNeed_Upgrade";
	public const string MSG_User_Upgrade_Car_Successed = "MSG_User_Upgrade_Car_Successed";	
	public const string MSG_Update_ProFile = "MSG_Update_ProFile";
	public const string MSG_The_stage_has_to_be_purchased = "MSG_The_stage_has_to_be_purchased";
	public const string MSG_The_stage_purchased_success = "MSG_The_stage_purchased_success";
	public const string MSG_RestarOrRetry = "MSG_RestarOrRetry";
	public const string MSG_None_BattlePlay_Data = "MSG_None_BattlePlay_Data";
	public const string MSG_You_Lost = "MSG_You_Lost";
	public const string MSG_You_Win = "MSG_You_Win";
	public const string MSG_Get_Bonus_Coin = "MSG_Get_Bonus_Coin";
	public const string MSG_Stage_Bonus = "MSG_Stage_Bonus";	
	public const string MSG_You_Are_Champion = "MSG_You_Are_Champion";	
	/// <summary>
	/// The systemLanguage getter overwrites this field on every read, so it only holds the last
	/// value read or set. It never spares a PlayerPrefs lookup.
	/// </summary>
	static SystemLanguage FSystemLanguage = SystemLanguage.Unknown;		
	/// <summary>
	/// Lists English first and ChineseTraditional second, the same order as the table's text
	/// columns 1 and 2.
	/// </summary>
	public static SystemLanguage[] SystemLanguage_ary = {SystemLanguage.English,SystemLanguage.ChineseTraditional};	
	/// <summary>
	/// Each row has three cells: key, English text and Chinese text. Get walks the rows in order
	/// and stops at the first key that matches, so if a key appeared twice, its later row would
	/// never be used. Adding a translatable string takes a constant plus a row here, and a key
	/// without a row is shown to the player as the key string itself.
	/// </summary>
	static string[,] Msg_ary = 
		{ {TLang.LABEL_GooglePlay, TLang.LABEL_GooglePlay, "谷歌登入"}, 
		  {TLang.LABEL_GusetPlay, TLang.LABEL_GusetPlay, "遊客試玩"},
			{TLang.LABEL_ChallengePlay,"Challenge Play","挑戰關卡"},
			{TLang.LABEL_BattlePlay,"Battle Play","連線對戰"},
			{TLang.LABEL_AssemblyFactory,"Assembly Factory","裝配工廠"},
			{TLang.LABEL_LeaderBoard,"LeaderBoard","排行榜"},
			{TLang.LABEL_FreeChip,"FreeChip","免費點數"},
			{TLang.LABEL_Achievement,"Achievment","遊戲成就"},
			{TLang.LABEL_RateUs,"RateUs","評價遊戲"},
			{TLang.LABEL_ProFile,"ProFile","個人資料"},	
			{TLang.LABEL_Exit,"Exit","離開"},
			{TLang.LABEL_Cancel,"Cancel","取消"},
			{TLang.LABEL_Retry,"Retry","重試"},
			{TLang.LABEL_Buy,"Buy","購買"},
			{TLang.LABEL_Use,"Use","使用"},
			{TLang.LABEL_Used,"Used","使用中"},
			{TLang.LABEL_MaxLevel,"Max Level","最高等級"},
			{TLang.LABEL_Upgrade,"Upgrade","升級"},
			{TLang.LABEL_BuyFirst,"Buy First","請先購買"},
			{TLang.LABEL_Back,"Back","返回"},
			{TLang.LABEL_Bonus,"Bonus","獎勵"},
			{TLang.LABEL_NoBonus,"No Bonus","無獎勵"},
			{TLang.LABEL_Day,"Day","本日"},
			{TLang.LABEL_Week,"Week","本周"},
			{TLang.LABEL_AllTime,"All Time","所有時間"},
			{TLang.LABEL_Next,"Next","下一關"},
			{TLang.LABEL_Congratulation,"Congratulation","恭喜"},
			{TLang.LABEL_MainMenu,"MainMenu","主選單"},
			{TLang.LABEL_Close,"Close","關閉"},
			{TLang.LABEL_Options,"Options","功能"},
			{TLang.LABEL_BestTime,"BestTime","最佳成績"},
			{TLang.LABEL_ChallengeTime,"ChallengeTime","挑戰成績"},
			{TLang.LABEL_Update,"Update","更新"},
			{TLang.LABEL_ProFile_Image,"Image","人像"},		
			{TLang.LABEL_Social_Image,"Social Image","社群照片"},
			{TLang.LABEL_Camera_Image,"Camera Image","相機照片"},
			{TLang.LABEL_Album_Image,"Album Image","相簿照片"},
			{TLang.LABEL_NickName,"NickName","暱稱"},
			{TLang.LABEL_Sex,"Sex","性別"},
			{TLang.LABEL_Female,"Female","女性"},
			{TLang.LABEL_Male,"Male","男性"},
			{TLang.LABEL_Restart_Game,"Restart","重新開始"},
			{TLang.LABEL_Retry_Game,"Retry","檢查點開始"},
			{TLang.LABEL_Get_Bonus,"Get Bouns","領取獎勵"},
			{TLang.MSG_Discount,"Disconnection, retry?","連線中斷，重新連線？"},
			{TLang.MSG_ExitGame,"Exit Game?","離開遊戲？"},
			{TLang.MSG_Watch_Video,"WATCH VIDEO","觀看影片"},
			{TLang.MSG_Like_US,"LIKE US","臉書按讚"},					
			{TLang.MSG_Free,"FREE!","免費"},
			{TLang.MSG_None_Data,"None Data!","沒有資料!"},
			{TLang.MSG_Day_LeaderBoard,"Day LeaderBoard","今日排行"},			
			{TLang.MSG_Week_LeaderBoard,"Week LeaderBoard","本周排行"},
			{TLang.MSG_AllTime_LeaderBoard,"AllTime LeaderBoard","全部時間排行"},
			{TLang.LABEL_JoyStack_Mode,"Joystack","搖桿"},
			{TLang.LABEL_KeyPad_Mode,"Keypad","按鍵"},
			{TLang.LABEL_Buy_Coin,"Buy Coin","購買金幣"},
			{TLang.LABEL_Free_Coin,"Free Coin","免費金幣"},
			{TLang.LABEL_Challenge,"Challenge","挑戰"},
			{TLang.LABEL_Giveup,"Giveup","放棄"},
			{TLang.Achievement_Name1, "Achievement_Name1","成就名稱1"},
			{TLang.Achievement_Memo1, "Achievement_Memo1","成就內容1"},
			{TLang.Achievement_Name2, "Achievement_Name2","成就名稱2"},
			{TLang.Achievement_Memo2, "Achievement_Memo2","成就內容2"},
			{TLang.Achievement_Name3, "Achievement_Name3","成就名稱3"},
			{TLang.Achievement_Memo3, "Achievement_Memo3","成就內容3"},			
			{TLang.Achievement_Name4, "Achievement_Name4","成就名稱4"},
			{TLang.Achievement_Memo4, "Achievement_Memo4","成就內容4"},
			{TLang.Achievement_Name5, "Achievement_Name5","成就名稱5"},
			{TLang.Achievement_Memo5, "Achievement_Memo5","成就內容5"},
			{TLang.Achievement_Name6, "Achievement_Name6","成就名稱6"},
			{TLang.Achievement_Memo6, "Achievement_Memo6","成就內容6"},
			{TLang.Achievement_Name7, "Achievement_Name7","成就名稱7"},
			{TLang.Achievement_Memo7, "Achievement_Memo7","成就內容7"},
			{TLang.Achievement_Name8, "Achievement_Name8","成就名稱8"},
			{TLang.Achievement_Memo8, "Achievement_Memo8","成就內容8"},
			{TLang.Achievement_Name9, "Achievement_Name9","成就名稱9"},
			{TLang.Achievement_Memo9, "Achievement_Memo9","成就內容9"},
			{TLang.Achievement_Name10, "Achievement_Name10","成就名稱10"},
			{TLang.Achievement_Memo10, "Achievement_Memo10","成就內容10"},
			{TLang.Achievement_Name11, "Achievement_Name11","成就名稱11"},
			{TLang.Achievement_Memo11, "Achievement_Memo11","成就內容11"},
			{TLang.Achievement_Name12, "Achievement_Name12","成就名稱12"},
			{TLang.Achievement_Memo12, "Achievement_Memo12","成就內容12"},
			{TLang.Achievement_Name13, "Achievement_Name13","成就名稱13"},
			{TLang.Achievement_Memo13, "Achievement_Memo13","成就內容13"},
			{TLang.Achievement_Name14, "Achievement_Name14","成就名稱14"},
			{TLang.Achievement_Memo14, "Achievement_Memo14","成就內容14"},
			{TLang.Achievement_Name15, "Achievement_Name15","成就名稱15"},
			{TLang.Achievement_Memo15, "Achievement_Memo15","成就內容15"},
			{TLang.Achievement_Name16, "Achievement_Name16","成就名稱16"},
			{TLang.Achievement_Memo16, "Achievement_Memo16","成就內容16"},
			{TLang.Achievement_Name17, "Achievement_Name17","成就名稱17"},
			{TLang.Achievement_Memo17, "Achievement_Memo17","成就內容17"},
			{TLang.Achievement_Name18, "Achievement_Name18","成就名稱18"},
			{TLang.Achievement_Memo18, "Achievement_Memo18","成就內容18"},
			{TLang.Achievement_Name19, "Achievement_Name19","成就名稱19"},
			{TLang.Achievement_Memo19, "Achievement_Memo19","成就內容19"},
			{TLang.Achievement_Name20, "Achievement_Name20","成就名稱20"},
			{TLang.Achievement_Memo20, "Achievement_Memo20","成就內容20"},
			{TLang.MSG_Achievement_NotFind, "Achievement not find!!!", "沒有此成就!!!"},
			{TLang.MSG_Achievement_Error0, "Achievement is not reached.", "成就未達成。"},
			{TLang.MSG_Achievement_Error1, "Rewards have received.", "獎勵已領取。"},
			{TLang.MSG_Achievement_Get_Coin, "Receive awards coin {0}.", "領取獎勵金幣{0}。"},			
			{TLang.MSG_Stage_Level_Not_Open, "This level has yet to open.","本關卡尚未開放。"},		
			{TLang.MSG_User_Car_Is_Buyed,"User car has been purchased.","用戶車子已經購買過。"},
			{TLang.MSG_User_Insufficient_Coin,"User is not enough coin.","用戶金錢數不夠。"},
			{TLang.MSG_User_Buy_Car_Successed,"User buy car successed.","用戶購買成功。"},
			{TLang.MSG_User_Car_NoNeed_Upgrade, "User car no need upgrad.","用戶汽車無需升級。"},
			{TLang.MSG_User_Upgrade_Car_Successed, "User upgrade car successed.","用戶汽車升級成功。"},
			{TLang.MSG_Update_ProFile,"Please update your profile.","請更新您的個人資料。"},
			{TLang.MSG_The_stage_has_to_be_purchased, "The stage has to be purchased.","本舞台已應購買過。"},
			{TLang.MSG_The_stage_purchased_success, "The stage purchased success.","舞台購買成功。"},
			{TLang.MSG_RestarOrRetry, "Restar or retry?","重新開始或從檢查點開始?"},
			{TLang.MSG_None_BattlePlay_Data,"None battleplay data.","沒有對戰資料。"},
			{TLang.MSG_You_Lost,"You Lost !!!","你輸了！！！"},
			{TLang.MSG_You_Win,"You Win !!!","你贏了！！！"},
			{TLang.MSG_Get_Bonus_Coin,"Get Bonus Coin {0}.","領取獎勵{0}。"},
			{TLang.MSG_Stage_Bonus, "Stage Bonus","破關獎金"},			
			{TLang.MSG_You_Are_Champion, "You are champion!!!","你是冠軍了！！！"}
		};
	
	/// <summary>
	/// The language used by Get and Lang_Path. Reading it re-checks PlayerPrefs every time, so a
	/// value set earlier in this session or in an earlier run of the game overrides the device
	/// language.
	/// </summary>
	public static SystemLanguage systemLanguage
	{
		get
		{
			// The choice is stored as the enum's int value under the key "SystemLanguage".
			if(PlayerPrefs.HasKey("SystemLanguage"))
			{
				// The stored int is cast without a range check. Any value that is not one of the
				// three Chinese variants ends up in the English branch of Get and Lang_Path.
				FSystemLanguage = (SystemLanguage)PlayerPrefs.GetInt("SystemLanguage");
			}
			else
			{
				// The device language is not saved here, so if the device setting changes later,
				// the next read picks up the new value.
				FSystemLanguage = Application.systemLanguage;
			}
			return FSystemLanguage;
		}
		set 
		{
			// Writes the choice to PlayerPrefs so that later reads and later sessions use it
			// instead of the device language. Unity keeps PlayerPrefs changes in memory until
			// PlayerPrefs.Save is called or the application quits normally.
			FSystemLanguage = value;
			PlayerPrefs.SetInt("SystemLanguage",(int)(value));
		}
	}
	
	
	
	/// <summary>
	/// Describes the language passed in, not the current one. Chinese, ChineseSimplified and
	/// ChineseTraditional give "中文", and every other value gives "English"; for example,
	/// SystemLanguage.Japanese returns "English".
	/// </summary>
	public static string Get_Lang_Name(SystemLanguage _lang)
	{
		switch(_lang)
		{
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
		return "中文";
		default:
		return 	"English";	
		}
	}
	
	/// <summary>
	/// Translates a key by choosing a column and then scanning every row for an exact match in
	/// column 0. For example, with systemLanguage set to ChineseTraditional, Get(LABEL_Exit) picks
	/// column 2 and returns "離開", while with French it picks column 1 and returns "Exit". It reads
	/// systemLanguage once per call, which means one PlayerPrefs lookup for each translated string.
	/// </summary>
	public static string Get(string _msg)
	{
		int row;
		switch(systemLanguage)
		{
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
		// Column 2 holds the Chinese text, and any other language falls back to the English column
		// 1.
		row = 2;
		break;
		default:
		row = 1;
		break;
		}
		// GetLength(0) is the number of rows, so the scan's cost grows with the table's size.
		for(int i = 0;i<Msg_ary.GetLength(0);i++)
		{
			// C# string == compares contents, so a caller's own copy of a key string matches the
			// constant. If _msg is null, no row matches and null comes back.
			if(Msg_ary[i,0] == _msg)
			{
				// The parameter is reused to hold the result, and the break makes the first
				// matching row win.
				_msg = Msg_ary[i,row];
				break;
			}
		}
		// A key with no row is returned unchanged; for example, Get("Foo") returns "Foo" in any
		// language.
		return _msg;
	}
	
	/// <summary>
	/// Gives a lowercase language word, "chinese" or "english", using the same grouping as Get.
	/// This keeps it in agreement with the column Get chooses for the same systemLanguage.
	/// </summary>
	public static string Lang_Path
	{
		get
		{
			// The empty initial value is always replaced, because the switch has a default branch.
			string ret = string.Empty;
			switch (systemLanguage)
			{
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
				ret = "chinese";
				break;
			default:
				ret = "english";
				break;
			}
			
			return ret;
		}
	}
}

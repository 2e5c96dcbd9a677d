/*
 * Keeps the game's persistent player state in one scene-surviving singleton and saves each value
 * to PlayerPrefs (through the PlayerPrefsX helpers) as it changes. Start loads everything once.
 * Update watches for a change of calendar day to refill vitality, reset the movie allowance and
 * report and clear the daily analytics counters. OpenCollection is the unlock engine: it reads
 * story progress, play and win counters, local rule counts and ending flags. Each call reveals at
 * most one new unlock with a notice from InstantiateNotice, and it saves only the arrays its
 * chosen branch reaches.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine.Analytics;

/// <summary>
/// Only the first instance survives, via Awake, so every other script should reach this state
/// through Instance. Most methods read and write Instance's fields explicitly, so they behave the
/// same whichever object they are called on.
/// </summary>
public class DataManager : SingletonMonoBehaviour<DataManager>
{
	//体力の最大値ー－－－－
	const int vitalityMax = 3;
	//体力回復時間
	const float recoveryTime = 3600f;

	//最大動画見れる回数
	const int maxMovieCount = 10;

	//最大ストーリ数
	public const int storyMax = 10;

	public bool isSameTwo;      //ローカルルール「セイム２」
	public bool isStagger;      //ローカルルール「よろめき」
	public bool isJoker;        //ローカルルール「ジョーカー」

	/// <summary>
	/// The Range attribute only shapes the Inspector slider; the code enforces the upper bound of
	/// vitalityMax in AddVitality and MaxVitality.
	/// </summary>
	[Range(0f,3f)]
	private int vitality;       //体力の現在値
	private int cureItemNum;    //回復アイテムの所持数
	private int movieCount;     //動画の視聴可能回数

	public int nowTalkLine;     //会話を途中で止めた場合に使用される変数

	public bool isTutorial;		//チュートリアルを行うかの変数
	public int tutorialNum;		//どうの説明をしているかを表す数

	public bool newLocalCheck;              //追加されたローカルルールがあるか

	public bool candidacyLock;              //立候補がロックされているか

	/// <summary>
	/// Matches the 21-slot collection arrays; Start reloads both arrays with this length when no
	/// saved array exists.
	/// </summary>
	private int collectionMax = 21;         //コレクションの総数
	public bool[] collectionID = new bool[21];      //コレクションのロック状況
	public bool[] isItemTouch = new bool[21];       //コレクションの特殊ボイスのチェック状況

	public bool[] talkED = new bool[7];			//会話EDを見ているかどうか
	public bool[] isTouchED = new bool[7];		//タッチEDを見ているかどうか
	public bool[] edLock = new bool[7];			//EDがロックされているかどうか

	public bool[] storyLock = new bool[10];     //ストーリーのロック状況
	
	/// <summary>
	/// Mirrors the "GameSave" preference and is read and written only through GetIsDataSave and
	/// SetIsDataSave.
	/// </summary>
	private bool isGameSave;

	public int playCount = 0;			//今までのプレイ回数
	public int winCount = 0;			//今までの勝利回数
	public int napoleonCount = 0;		//ナポレオンになった回数
	public int napoleonWinCount = 0;	//ナポレオンで勝利した回数
	public int adjutantCount = 0;		//副官になった回数
	public int adjutantWinCount = 0;	//副官で勝利した回数
	public int lonelyCount = 0;			//孤独になった回数
	public int lonelyWinCount = 0;		//孤独で勝利した回数
	public int forceCount = 0;			//押し付けになった回数
	public int forceWinCount = 0;		//押し付けで勝利した回数
	public int getCardCount = 0;		//獲得した総合カード数

	public string storyName = "test";			//ストーリ名
	public string storyEndName = "Menu";		//ストーリを読み終わった後どこに戻るか

	/// <summary>
	/// Index 0 and 1 are checked in OpenCollection against 10 and 20 to unlock stories 7 and 8.
	/// </summary>
	private int[] localRuleCount = new int[3];		//ローカルルールを何回出したか
	public bool[] readStory = new bool[10];			//ストーリーを読み終わったかどうか
	public bool[] localLock = new bool[3];			//ローカルルールが解除されたかどうか
	public bool[] characterLock = new bool[7];		//キャラクターが使用可能かどうか

	/// <summary>
	/// Holds the moment of the last daily reset, not the last launch. Update compares only its Date
	/// part with the current date.
	/// </summary>
	private DateTime oldDateTime;		//最後に起動した時刻

	public int buyItemID;		//浅野六次から購入したアイテムのID

	public string oldSceneName;			//ポイント購入やヘルプを開いた戻り先のシーン名
	
	public int[] oldCharaID;			//ロビーに戻った時に対戦想定の科目のキャラクターを覚えておく変数

	//広域解析で使用する変数
	public int dailyWinCount;	//１日の勝利数
	public int itemUseCount;	//アイテムの使用回数
	public int dailyGameCount;	//１日のプレイ数

	// Use this for initialization
    void Awake()
    {
        // A second copy, for example one placed in a scene loaded later, destroys its own
        // GameObject and returns before DontDestroyOnLoad, so the original keeps its state.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

	//Androidのキャッシュを削除する
	public void AndroidCache()
	{
		// Unloads unreferenced assets first, then clears Unity's asset-bundle cache, then empties
		// the temporary cache folder on disk.
		Resources.UnloadUnusedAssets ();

		Caching.CleanCache ();

		CacheDelete (Application.temporaryCachePath);
	}

	private void CacheDelete(string targetDirectoryPath)
	{
		// Returning on a missing folder ends the recursion, and it also covers a fresh install
		// where the cache path has never been created.
		if (!Directory.Exists (targetDirectoryPath)) {
			return;
		}

		string[] filePaths = Directory.GetFiles (targetDirectoryPath);
		foreach (string filePath in filePaths) {
			// Resetting attributes to Normal first lets File.Delete remove files marked read-only,
			// which would otherwise throw.
			File.SetAttributes(filePath, FileAttributes.Normal);
			File.Delete(filePath);
		}

		// Subfolders are handled depth-first, so by the time Directory.Delete runs with recursive
		// set to false, the folder holds nothing and the delete can succeed. The root cache folder
		// itself is removed as well.
		string[] directoryPaths = Directory.GetDirectories(targetDirectoryPath);
		foreach (string directoryPath in directoryPaths) {
			CacheDelete(directoryPath);
		}

		Directory.Delete(targetDirectoryPath, false);
	}

	void Start()
	{
		//データをロード
		isSameTwo = PlayerPrefsX.GetBool ("SameTwo", false);
		isJoker = PlayerPrefsX.GetBool ("Joker", false);
		isStagger = PlayerPrefsX.GetBool ("Stagger", false);
		// Each saved value falls back to a default when no key exists. On a new install this gives
		// full vitality (3), the full movie allowance (10) and no items.
		cureItemNum = PlayerPrefsX.GetInt ("CureItem", 0);
		movieCount = PlayerPrefsX.GetInt ("MovieCount", maxMovieCount);
		vitality = PlayerPrefsX.GetInt ("Vitality", vitalityMax);
		string st = "OldDateTime";
		// With no saved time, the default of 1 January 2000 differs from today, so the first
		// Update runs the daily reset immediately.
		DateTime initTime = new DateTime (2000, 1, 1);
		// The time is stored as DateTime.ToString and read back with DateTime.Parse, so the round
		// trip depends on the device's current culture format.
		string s = PlayerPrefsX.GetString (st, initTime.ToString ());
		oldDateTime = DateTime.Parse (s);
		collectionID = PlayerPrefsX.GetBoolArray ("CollectionID", false, collectionMax);
		isItemTouch = PlayerPrefsX.GetBoolArray ("ItemTouch", false, collectionMax);

		Data data = new Data ();
		// The three ending arrays are sized by the character count from Data when no saved array
		// exists.
		edLock = PlayerPrefsX.GetBoolArray ("EDLock", false, data.GetCharacterNum ());
		isTouchED = PlayerPrefsX.GetBoolArray ("IsTouchED", false, data.GetCharacterNum ());
		talkED = PlayerPrefsX.GetBoolArray ("TalkED", false, data.GetCharacterNum ());

		//ストーリー1開放
		storyLock = PlayerPrefsX.GetBoolArray ("CollectionTalk", false, 10);
		// Story 1 is always unlocked on load. The analytics events fire only when the saved flag
		// was still false, so they are sent once per new save. The flag reaches storage later,
		// when OpenCollection writes "CollectionTalk".
		if (!storyLock [0]) {
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story1",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story1");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story1");
			storyLock [0] = true;
		}
		// The default length is 2, so on a fresh save only indexes 0 and 1 of localRuleCount exist
		// for AddLocalRuleCount.
		localRuleCount = PlayerPrefsX.GetIntArray ("LocalRuleCount", 0, 2);
		readStory = PlayerPrefsX.GetBoolArray ("ReadStory", false, 10);
		localLock = PlayerPrefsX.GetBoolArray ("LocalLock", false, 3);
		newLocalCheck = PlayerPrefsX.GetBool ("NewLocalCheck", false);
		characterLock = PlayerPrefsX.GetBoolArray ("CharacterLock", false, data.GetCharacterNum ());
		// The first three characters are forced usable on every load, whatever the saved array
		// says, so characterLock must hold at least three entries.
		for (int i = 0; i < 3; i++) {
			characterLock [i] = true;
		}
		candidacyLock = PlayerPrefsX.GetBool ("CandidacyLock", false);


		isGameSave = PlayerPrefsX.GetBool ("GameSave", false);

		//広域解析で使用する変数
		dailyWinCount = PlayerPrefsX.GetInt ("DailyWinCount", 0);	//１日の勝利数
		itemUseCount = PlayerPrefsX.GetInt ("ItemUseCount", 0);	//アイテムの使用回数
		dailyGameCount = PlayerPrefsX.GetInt ("DailyGameCount", 0);	//１日のプレイ数

		// The play and win record counters use plain PlayerPrefs keys and are loaded separately by
		// InitRecordData.
		InitRecordData ();

		// Starts the return-scene memory at the scene in which this singleton was created.
		oldSceneName = Application.loadedLevelName;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Compares the date with the last saved time. Because oldDateTime is reset inside the
		// block, the reset runs once per changed day.
		DateTime tmpTime = DateTime.Now;
		//日にちが変わった時に適応するところ
		if (tmpTime.Date != Instance.oldDateTime.Date) {
			//体力を全回復する
			MaxVitality ();
			//動画の視聴回数を初期化する
			ResetMovieCount ();
			// The "OnMovie" key is cleared with plain PlayerPrefs together with the movie
			// allowance.
			PlayerPrefs.SetInt ("OnMovie", 0);

			// Storing the new date both in memory and in prefs makes the block run once per new
			// day and survive a restart.
			Instance.oldDateTime = DateTime.Now;
			string st = "OldDateTime";
			PlayerPrefsX.SetString (st, DateTime.Now.ToString ());
		
			// The item-use total for the day that just ended is sent before the counters are
			// cleared below.
			Analytics.CustomEvent ("UseItem", new Dictionary<string, object>{
				{ "item", itemUseCount}
			});
			bool isGame = false;
			bool isWinGame = false;

			// Reports only whether the threshold was reached. For example, 3 games gives false,
			// while 4 or more gives true. Wins are handled the same way below.
			if(dailyGameCount >= 4){
				isGame = true;
			}

			if(dailyWinCount >= 4){
				isWinGame = true;
			}

			Analytics.CustomEvent ("DailyGame4over", new Dictionary<string, object>{
				{ "Count", isGame}
			});

			Analytics.CustomEvent ("DailyWin4over", new Dictionary<string, object>{
				{ "Count", isWinGame}
			});

			//広域解析で使用する変数の初期化
			dailyWinCount = 0;
			itemUseCount = 0;
			dailyGameCount = 0;

			PlayerPrefsX.SetInt ("DailyWinCount", 0);	//１日の勝利数
			PlayerPrefsX.SetInt ("ItemUseCount", 0);	//アイテムの使用回数
			PlayerPrefsX.SetInt ("DailyGameCount", 0);	//１日のプレイ数
		}
	}

	/// <summary>
	/// Only vitality is written here, because other values are saved when they change.
	/// </summary>
	void OnApplicationQuit ()
	{
		Save();
	}

	void OnApplicationPause(bool isPause){
		// Only the pausing edge (true) saves and clears caches; resuming does nothing here.
		if (isPause) {
			Save();
			AndroidCache();
		}
	}

	/// <summary>
	/// Writes vitality alone. Counters such as playCount need SaveRecordData, and the unlock arrays
	/// are saved inside OpenCollection.
	/// </summary>
	public void Save(){
		//データのセーブ
		PlayerPrefsX.SetInt ("Vitality", vitality);
	}

	//体力を１回復する
	public void AddVitality(){
		// Adds one only below the cap. At vitality 2 the result is 3, and at 3 the call does
		// nothing.
		if (vitalityMax > Instance.vitality) {
			Instance.vitality ++;
			PlayerPrefsX.SetInt ("Vitality", Instance.vitality);
		}
	}

	//体力を１減らす
	public void SubVitality(){
		// There is no lower bound here, so any check for zero vitality has to happen before the
		// call.
		Instance.vitality --;
		PlayerPrefsX.SetInt ("Vitality", Instance.vitality);
	}

	//体力の現在値を取得する
	public int GetVitality(){
		return Instance.vitality;
	}

	//体力を全回復する
	public void MaxVitality(){
		// Both the daily reset in Update and ItemUse refill through this method, so both cases
		// persist the value the same way.
		Instance.vitality = vitalityMax;
		PlayerPrefsX.SetInt ("Vitality", Instance.vitality);
	}

	//動画視聴回数を回復する
	private void ResetMovieCount(){
		// Called only from the daily reset in Update, so the allowance returns to 10 once per day.
		Instance.movieCount = maxMovieCount;
		PlayerPrefsX.SetInt ("MovieCount", Instance.movieCount);
	}

	//動画視聴回数を取得する
	public int GetMovieCount(){
		return Instance.movieCount;
	}

	//動画視聴回数を減らす
	public void SubMovieCount(){
		// Has no floor at zero, so GetMovieCount should be checked before calling.
		Instance.movieCount --;
		PlayerPrefsX.SetInt ("MovieCount", Instance.movieCount);
	}

	//動画視聴回数の最大値を取得する
	public int GetMaxMovieCount(){
		return maxMovieCount;
	}

	//現在みるストーリを設定する
	public void SetStoryName(string st){
		Instance.storyName = st;

		// The return scene is chosen from the scene that opened the story. A scene not listed
		// keeps the previous storyEndName.
		if (Application.loadedLevelName == "StorySelect") {
			Instance.storyEndName = "StorySelect";
		} else if (Application.loadedLevelName == "Collection") {
			Instance.storyEndName = "Collection";
		} else if (Application.loadedLevelName == "Main") {
			Instance.storyEndName = "Menu";
		}

		// A name such as "Story3" loses its first five characters, leaving "3", which maps to
		// index 2. The digits must parse as an int from 1 to 10, or Parse or the array index
		// throws.
		if (st.StartsWith ("Story")) {
			string str = st.Remove (0, 5);
			int num = int.Parse (str) - 1;
			if (!readStory [num]) {
				// The first read from the story select screen returns to Menu instead of
				// StorySelect, which gives OpenCollection on the menu a chance to react.
				if (Application.loadedLevelName == "StorySelect") {
					Instance.storyEndName = "Menu";
				}
				readStory [num] = true;
				PlayerPrefsX.SetBoolArray ("ReadStory", readStory);
			}
		} else if(st.EndsWith("ED")){
			//末尾のEDを外す
			string characterName = st.Remove (st.Length - 2);
			Data data = new Data ();
			if (!talkED [data.GetCharacterID (characterName)]) {
				talkED [data.GetCharacterID (characterName)] = true;
				PlayerPrefsX.SetBoolArray ("TalkED", talkED);
				Analytics.CustomEvent ("ED", new Dictionary<string, object>{{characterName + "ED",true}});
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience (characterName + "ED");
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention (characterName + "ED");
			}
		}
	}

	//回復アイテムの数を増やす
	public void AddCureItem(int num){
		Instance.cureItemNum += num;
		PlayerPrefsX.SetInt ("CureItem", Instance.cureItemNum);
		string st = "item";
		// The analytics label comes from the pack size: 1 gives "itemx1", 2 gives "itemx3" and 3
		// gives "itemx5". Any other number sends a bare "item", although cureItemNum still grows
		// by num.
		switch (num) {
		case 1:
			st += "x1";
			break;
		case 2:
			st += "x3";
			break;
		case 3:
			st += "x5";
			break;
		}
		Analytics.CustomEvent ("SellItem", new Dictionary<string, object>{{st,1}});
	}

	//回復アイテムを使用する
	public void ItemUse(){
		// With no items held, nothing changes. Otherwise one item refills vitality to the maximum,
		// whatever the current value, and counts toward the daily item-use analytics.
		if (Instance.cureItemNum > 0) {
			Instance.cureItemNum--;
			MaxVitality ();
			itemUseCount ++;
			PlayerPrefsX.SetInt ("ItemUseCount", itemUseCount);
			PlayerPrefsX.SetInt ("CureItem", Instance.cureItemNum);
		}
	}

	//回復アイテムの所持数を取得する
	public int GetCureItemNum(){
		return Instance.cureItemNum;
	}

	//体力の最大値を取得する
	public int GetVitalityMaxNum(){
		return vitalityMax;
	}

	//ローカルルールがゲーム中に選択された回数を加算する
	public void AddLocalRuleCount(int num){
		// num must be a valid index into the loaded array, 0 or 1 on a fresh save. This count
		// drives the story 7 and 8 unlocks in OpenCollection.
		Instance.localRuleCount [num]++;
		PlayerPrefsX.SetIntArray ("LocalRuleCount", Instance.localRuleCount);
	}

	//ゲームのデータがセーブされているかどうかを設定する
	public void SetIsDataSave(bool b){
		isGameSave = b;
		PlayerPrefsX.SetBool ("GameSave", isGameSave);
	}

	//ゲームのデータがセーブされているかどうかを調べる
	public bool GetIsDataSave(){
		return isGameSave;
	}

	//記録データをロードする
	private void InitRecordData(){
		// These keys use plain PlayerPrefs, not PlayerPrefsX, so they must be saved through
		// SaveRecordData and not through Save.
		playCount = PlayerPrefs.GetInt ("PlayCount", 0);
		winCount = PlayerPrefs.GetInt ("WinCount", 0);
		napoleonCount = PlayerPrefs.GetInt ("NapoleonCount", 0);
		napoleonWinCount = PlayerPrefs.GetInt ("NapoleonWinCount", 0);
		adjutantCount = PlayerPrefs.GetInt ("AdjutantCount", 0);
		adjutantWinCount = PlayerPrefs.GetInt ("AdjutantWinCount", 0);
		lonelyCount = PlayerPrefs.GetInt ("LonelyCount", 0);
		lonelyWinCount = PlayerPrefs.GetInt ("LonelyWinCount", 0);
		forceCount = PlayerPrefs.GetInt ("ForceCount", 0);
		forceWinCount = PlayerPrefs.GetInt ("ForceWinCount", 0);
		getCardCount = PlayerPrefs.GetInt ("GetCardCount", 0);
	}

	//記録データをセーブする
	public void SaveRecordData(){
		// The counters are public fields that other code changes directly. Nothing is stored until
		// this method is called.
		PlayerPrefs.SetInt ("PlayCount", playCount);
		PlayerPrefs.SetInt ("WinCount", winCount);
		PlayerPrefs.SetInt ("NapoleonCount", napoleonCount);
		PlayerPrefs.SetInt ("NapoleonWinCount", napoleonWinCount);
		PlayerPrefs.SetInt ("AdjutantCount", adjutantCount);
		PlayerPrefs.SetInt ("AdjutantWinCount", adjutantWinCount);
		PlayerPrefs.SetInt ("LonelyCount", lonelyCount);
		PlayerPrefs.SetInt ("LonelyWinCount", lonelyWinCount);
		PlayerPrefs.SetInt ("ForceCount", forceCount);
		PlayerPrefs.SetInt ("ForceWinCount", forceWinCount);
		PlayerPrefs.SetInt ("GetCardCount", getCardCount);
	}

	//コレクションをロック解除する
	public void OpenCollection(){
		// Two flags written elsewhere under plain PlayerPrefsX keys gate stories 2 and 3.
		bool isHandicap = PlayerPrefsX.GetBool ("HandicapGame", false);
		bool isHandicapNapoleon = PlayerPrefsX.GetBool ("HandicapNapoleonGame", false);

		// The story chain is an else-if ladder. Each story needs the previous one read plus its
		// own condition, and at most one story unlocks per call. Later sections run only on a call
		// that unlocks no story.
		if (isHandicap && readStory[0] && !storyLock [1]) {

			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story2",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story2");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story2");
			storyLock [1] = true;
			InstantiateNotice ("ストーリーの2話が\n読めるようになりました。");
		} else if (isHandicapNapoleon && readStory[1] && !storyLock [2]) {
			
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story3",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story3");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story3");
			storyLock [2] = true;
			InstantiateNotice ("ストーリーの3話が\n読めるようになりました。");
		} else if(playCount >= 5 && readStory[2] && !storyLock [3]) {
			
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story4",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story4");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story4");
			storyLock [3] = true;
			InstantiateNotice ("ストーリーの4話が\n読めるようになりました。");
		} else if(winCount >= 5 && readStory[3] && !storyLock [4]) {
			
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story5",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story5");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story5");
			storyLock [4] = true;
			InstantiateNotice ("ストーリーの5話が\n読めるようになりました。");
		} else if(winCount >= 10 && readStory[4] && !storyLock [5]) {
			
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story6",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story6");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story6");
			storyLock [5] = true;
			InstantiateNotice ("ストーリーの6話が\n読めるようになりました。");
		} else if(localRuleCount[0] >= 10 && readStory[5] && !storyLock [6]) {
			
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story7",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story7");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story7");
			storyLock [6] = true;
			InstantiateNotice ("ストーリーの7話が\n読めるようになりました。");
		} else if(localRuleCount[1] >= 20 && readStory[6] && !storyLock [7]) {
			
			Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story8",true}});
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story8");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story8");
			storyLock [7] = true;
			InstantiateNotice ("ストーリーの8話が\n読めるようになりました。");
		} else {
			// Counts the talk endings seen, skipping index 0. For example, endings 1 to 5 seen
			// gives num = 5, which meets story 9's check if winCount is at least 20 and story 8
			// has been read.
			int num = 0;
			for (int i = 1; i < talkED.Length; i++) {
				if (talkED[i]) {
					num++;
				}
			}
			if (num >= 5 && winCount >= 20 && readStory[7] && !storyLock [8]) {
				
				Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story9",true}});
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story9");
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story9");
				storyLock [8] = true;
				InstantiateNotice ("ストーリーの9話が\n読めるようになりました。");
			} else if(num >= 6 && readStory[8] && !storyLock [9]) {
				
				Analytics.CustomEvent ("Story", new Dictionary<string, object>{{"story10",true}});
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Story10");
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Story10");
				storyLock [9] = true;
				InstantiateNotice ("ストーリーの10話が\n読めるようになりました。");
			} else {

				// storyLock is written to storage only here. A story unlocked in a branch above is
				// therefore persisted on a later call that reaches this point.
				PlayerPrefsX.SetBoolArray ("CollectionTalk", storyLock);

				// Keeps a separate copy of collectionID, so the loop below can see which slots
				// this call turned on.
				bool[] oldIDData = (bool[])collectionID.Clone ();

				//市浪一郎
				if (readStory [3] && !collectionID [0]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Itiro1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Itiro1");
					collectionID [0] = true;
				}

				if (readStory [9] && !collectionID [1]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Itiro2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Itiro2");
					collectionID [1] = true;
				}

				if (readStory [7] && !collectionID [2]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Itiro3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Itiro3");
					collectionID [2] = true;
				}

				//月原ミサ
				if (characterLock [1] && talkED [1] && !collectionID [3]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Misa1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Misa1");
					collectionID [3] = true;
				}

				if (characterLock [1] && playCount >= 60 && !collectionID [4]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Misa2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Misa2");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Misa2");
					collectionID [4] = true;
				}

				if (characterLock [1] && forceCount >= 20 && !collectionID [5]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Misa3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Misa3");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Misa3");
					collectionID [5] = true;
				}

				//番井三太
				if (characterLock [2] && forceCount >= 25 && !collectionID [6]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Santa1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Santa1");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Santa1");
					collectionID [6] = true;
				}

				if (characterLock [2] && playCount >= 90 && !collectionID [7]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Santa2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Santa2");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Santa2");
					collectionID [7] = true;
				}

				if (characterLock [2] && talkED[2] && !collectionID [8]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Santa3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Santa3");
					collectionID [8] = true;
				}

				//浅野六次
				if(characterLock [3] && napoleonWinCount + adjutantWinCount >= 10 && !collectionID [9]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Mutugi1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Mutugi1");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Mutugi1");
					collectionID [9] = true;
				}

				if (characterLock [3] && playCount >= 120 && !collectionID [10]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Mutugi2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Mutugi2");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Mutugi2");
					collectionID [10] = true;
				}

				if (characterLock [3] && talkED[3] && !collectionID [11]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Mutugi3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Mutugi3");
					collectionID [11] = true;
				}

				//緒譲
				if (characterLock [4] && talkED[4] && !collectionID [12]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Yuzuru1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Yuzuru1");
					collectionID [12] = true;
				}

				if (characterLock [4] && napoleonWinCount + adjutantWinCount >= 15 && !collectionID [13]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Yuzuru2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Yuzuru2");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Yuzuru2");
					collectionID [13] = true;
				}

				if (characterLock [4] && playCount >= 140 && !collectionID [14]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Yuzuru3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Yuzuru3");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Yuzuru3");
					collectionID [14] = true;
				}

				//天図素猫
				if (characterLock [5] && talkED[5] && !collectionID [15]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Soneko1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Soneko1");
					collectionID [15] = true;
				}

				if (characterLock [5] && napoleonWinCount + adjutantWinCount >= 20 && !collectionID [16]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Soneko2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Soneko2");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Soneko2");
					collectionID [16] = true;
				}

				if (characterLock [5] && playCount >= 160 && !collectionID [17]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Soneko3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Soneko3");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Soneko3");
					collectionID [17] = true;
				}

				//久米福トマス
				if (characterLock [6] && napoleonWinCount + adjutantWinCount >= 25 && !collectionID [18]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Thomas1",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Thomas1");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Thomas1");
					collectionID [18] = true;
				}

				if (characterLock [6] && playCount >= 180 && !collectionID [19]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Thomas2",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience ("Collection_Thomas2");
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Thomas2");
					collectionID [19] = true;
				}

				if (characterLock [6] && talkED[6] && !collectionID [20]) {
					
					Analytics.CustomEvent ("Collection", new Dictionary<string, object>{{"Thomas3",true}});
					IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention ("Collection_Thomas3");
					collectionID [20] = true;
				}

				// All collection flags are saved before the notice check, so they persist even
				// when the method returns early below.
				PlayerPrefsX.SetBoolArray ("CollectionID", collectionID);

				//取得できたら通知
				for (int i = 0; i < collectionID.Length; i++) {
					if (oldIDData [i] != collectionID [i]) {
						InstantiateNotice ("コレクションアイテムが\n開放されました。");
						return;
					}
				}

				//ローカルルールのロック解除
				bool[] tmpLockData = localLock;
				// Each local rule unlocks after its story is read: story 3 for index 0, story 7
				// for index 1 and story 9 for index 2. Every branch returns after its notice, so
				// the LocalLock save and the character steps below run only on a call that adds no
				// rule.
				if(readStory[2] && !localLock[0]){
					localLock [0] = true;
					//セイム２
					isSameTwo = true;
					PlayerPrefsX.SetBool ("SameTwo", isSameTwo);
					InstantiateNotice ("ローカルルール「セイム２」\nが追加されました。");
					return;
				} else if (readStory [6] && !localLock [1]) {
					//ジョーカー
					localLock [1] = true;
					isJoker = true;
					PlayerPrefsX.SetBool ("Joker", isJoker);
					InstantiateNotice ("ローカルルール「ジョーカー」\nが追加されました。");
					return;
				} else if (readStory [8] && !localLock [2]) {
					//よろめき
					localLock [2] = true;
					isStagger = true;
					PlayerPrefsX.SetBool ("Stagger", isStagger);
					InstantiateNotice ("ローカルルール「よろめき」\nが追加されました。");
					return;
				} else {
					if(tmpLockData != localLock){
						newLocalCheck = true;
						PlayerPrefsX.SetBool ("NewLocalCheck", true);
					}
				}

				PlayerPrefsX.SetBoolArray ("LocalLock", localLock);

				//キャラクター
				if (readStory [1]) {
					characterLock [3] = true;
					edLock[0] = true;
				}

				// Endings 1 to 4 open one per call, in story order. Character 4 also becomes
				// usable with ending 1.
				if (readStory [2] && !edLock[1]) {
					characterLock [4] = true;
					edLock [1] = true;
					InstantiateNotice ("月原ミサのEDロックが\n解除されました。ミサが副官で\nナポレオン勝利した場合に\n見ることができます。");
				} else if (readStory [3] && !edLock[2]) {
					edLock [2] = true;
					InstantiateNotice ("番井三太のEDロックが\n解除されました。サンタが副官で\nナポレオン勝利した場合に\n見ることができます。");
				} else if (readStory [4] && !edLock[3]) {
					edLock [3] = true;
					InstantiateNotice ("浅野六次のEDロックが\n解除されました。ムツギが副官で\nナポレオン勝利した場合に\n見ることができます。");
				} else if (readStory [5] && !edLock[4]) {
					edLock [4] = true;
					InstantiateNotice ("緒譲のEDロックが\n解除されました。ユズルが副官で\nナポレオン勝利した場合に\n見ることができます。");
				} else {
				
					// Character 5 becomes usable as soon as story 7 is read, before the remaining
					// ending checks.
					if (readStory [6]) {
						characterLock [5] = true;
					}

					if (readStory [7] && !edLock[5]) {
						edLock [5] = true;
						InstantiateNotice ("天図素猫のEDロックが\n解除されました。ソネコが副官で\nナポレオン勝利した場合に\n見ることができます。");
					} else if (readStory [8] && !edLock[6]) {
						characterLock [6] = true;
						edLock [6] = true;
						InstantiateNotice ("久米福トマスのEDロックが\n解除されました。トマスが副官で\nナポレオン勝利した場合に\n見ることができます。");
					} else {
						// The character and ending arrays are saved only on a call where no ending
						// notice was shown, so an unlock made in an earlier branch is stored by a
						// later call.
						PlayerPrefsX.SetBoolArray ("CharacterLock", characterLock);
						PlayerPrefsX.SetBoolArray ("EDLock", edLock);
						//ナポレオンに立候補できる
						if (readStory [1] && !candidacyLock) {
							candidacyLock = true;
							InstantiateNotice ("ナポレオンに立候補\nできるようになりました。");
						} else {
							PlayerPrefsX.SetBool ("CandidacyLock", candidacyLock);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a notice from the "Prefabs/Notice" resource under the object at "Canvas/Panel/". If
	/// the prefab or that panel is missing in the current scene, the Load, Find or GetComponent
	/// result is null and the call throws.
	/// </summary>
	public void InstantiateNotice(string st)
	{
		//オブジェクトを生成
		GameObject childObject = (GameObject)Instantiate (Resources.Load ("Prefabs/Notice"));
		//生成したオブジェクト名を変更
		childObject.name = "Notice";
		//親オブジェクトを変更
		childObject.transform.parent = GameObject.Find ("Canvas/Panel/").transform;
		//先頭に表示するように
		childObject.transform.SetSiblingIndex (GameObject.Find ("Canvas/Panel/").transform.childCount);
		//スケールをもとに戻す
		childObject.transform.localScale = Vector3.one;
		//親オブジェクトの場所に変更する
		childObject.transform.position = childObject.transform.parent.position;
		// The prefab must carry a Notice component, which receives the message text.
		childObject.GetComponent<Notice>().SetNoticeText (st);
	}
}

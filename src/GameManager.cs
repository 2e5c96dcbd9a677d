/*
 * Runs one game of a five-seat trick-taking card game in a Unity scene: it seats characters,
 * shuffles and deals, runs the bidding that picks a Napoleon with a trump suit and a target count,
 * hands the leftover cards to that seat, plays ten tricks and records the result. Control passes
 * through a chain of coroutines: Start leads to SetCharacter or LoadGame, OpenTheGame deals,
 * RoleDecide bids, NapoleonCardSelect hands over the extras, MainManager plays the tricks and
 * Result ends the game. Waits on the user are flag loops (isStop, isDialogue) that are released
 * through SetStop and SetDialogue. Other components read the game state through the public
 * getters, and a saved game is rebuilt from a CSV file so that it can resume mid-trick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Expects GameSave and FileRead components on the same object, which Result, LoadGame and
/// OnApplicationPause fetch with GetComponent.
/// </summary>
public class GameManager : MonoBehaviour {

	/// <summary>
	/// Divisor in the deal and hand-over movement: each frame a card moves (remaining distance /
	/// 0.07) * deltaTime, so at 60 fps it closes about a quarter of the gap per frame and slows as
	/// it nears the target.
	/// </summary>
	protected const float cardSpeed = 0.07f;
	protected GameObject card;
	protected GameObject cardPos;
	/// <summary>
	/// 0 until MainManager starts, then 1.
	/// </summary>
	protected int state;
	/// <summary>
	/// Seat index 0-4 of the Napoleon; seat 0 is the human.
	/// </summary>
	protected int napoleonNum;  
	/// <summary>
	/// Winning bid count, compared in Result against the won cards held by the Napoleon side.
	/// </summary>
	protected int napoleonGoalNum;
	protected bool isDialogue;
	/// <summary>
	/// Deck order as card numbers. Seat s is dealt positions s*10 to s*10+9 and positions 50 and up
	/// become the face-down extras. Built once in Start; a redeal reshuffles the current order.
	/// </summary>
	protected int[] cardNum;  
	/// <summary>
	/// Seat whose turn it is; MainManager advances it cyclically 0 to 4 and back to 0.
	/// </summary>
	protected int turnPlayer;
	/// <summary>
	/// Completed tricks, counted 0 to 9 by MainManager.
	/// </summary>
	private int turn;
	/// <summary>
	/// Set once the adjutant card is played by someone other than the Napoleon; it gates the
	/// adjutant's frame, name and score.
	/// </summary>
	private bool isFound;  
	/// <summary>
	/// Written by SetSelectCardData and read by RoleDecide; suit 0 with rank 0 means a pass.
	/// </summary>
	protected int selectSuit;
	protected int selectRank;   
	/// <summary>
	/// Suit led in the current trick; a joker lead is stored as trump.
	/// </summary>
	protected int nowSuit;      
	/// <summary>
	/// Seat holding the named adjutant card; equals napoleonNum when no hand held it.
	/// </summary>
	protected int adjutantNum;
	protected GameData gameData; 
	protected string[] playerName = new string[5];
	protected CharacterData[] characterData = new CharacterData[5];
	protected GameObject notice;
	/// <summary>
	/// Shared by Notice, DoCardShuffle and StartRule, so only one of those waits may be active at a
	/// time.
	/// </summary>
	private bool isStop;
	private AdfurikunUtility adfurikunUtility;
	/// <summary>
	/// 52, or 53 when Start enables the joker.
	/// </summary>
	protected int cardMaxNum = 52;       
	private GameObject doCardShuffle;
	private GameObject startRule;
	/// <summary>
	/// Set by the first DoCardShuffle so that a redeal skips the prompt.
	/// </summary>
	private bool isShuffle;
	/// <summary>
	/// Enables the save in OnApplicationPause once MainManager is running.
	/// </summary>
	private bool isSave;
	private bool isHandicap;
	/// <summary>
	/// Horizontal step between cards in the human's hand grid.
	/// </summary>
	protected float offset = 0.85f;
	/// <summary>
	/// Shift applied to hand cards 5-9 to form a second row: x 5 cards back, y 1.2 down.
	/// </summary>
	protected Vector2 cardPosOffset = new Vector2(5f,-1.2f);

	private Vector3 handScale = new Vector3(1.1f,1.1f,1.1f);
	private Vector3 getScale = new Vector3(0.5f,0.5f,1f);
	private Vector3 fieldScale = new Vector3(1.2f,1.2f,1f);

	/// <summary>
	/// -1 until bidding ends or a save is loaded.
	/// </summary>
	protected int trump = -1;
	/// <summary>
	/// Suit whose jack also ranks as a special card; derived from trump by SetBackJack.
	/// </summary>
	protected int backJack = -1;
	/// <summary>
	/// Named adjutant card as [suit, rank].
	/// </summary>
	protected int[] adjutantData = new int[2];

	/// <summary>
	/// Label for the current trick's win, set by Judge and shown by MainManager.
	/// </summary>
	protected string victoryText = "";

	/// <summary>
	/// Maps seat index to character ID; only entries 0-4 are used as seats.
	/// </summary>
	protected int[] characterID = new int[7];
	/// <summary>
	/// Suit whose high cards HandicapShuffle stacks into the human hand; CPU bids are also forced
	/// to it.
	/// </summary>
	private int handicapSuit;

	void Start(){
		// Coming back from the scene named Main resets the music before track 0 starts, and later
		// reuses that scene's seating instead of picking new characters or loading a save.
		if(SingletonMonoBehaviour<DataManager>.Instance.oldSceneName == "Main"){
			SingletonMonoBehaviour<AudioManager>.Instance.ResetBGM();	
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(0);
		// A joker adds card number 52, so the deck array, the number of extras and the discard
		// count all grow by one.
		if(SingletonMonoBehaviour<DataManager>.Instance.isJoker){
			cardMaxNum = 53;
		}
		// Seats are found by fixed hierarchy path; index 0 is Player1, the human seat, which later
		// code also identifies by the parent name Player1.
		for(int i = 0;i < characterData.Length;i++){
			characterData[i] = GameObject.Find("Canvas/Panel/CharacterData/Player" + (i+1)).GetComponent<CharacterData>();
		}

		// Card numbers start in order 0 to cardMaxNum-1; HandicapShuffle relies on that order for
		// its first deal.
		cardNum = new int[cardMaxNum];  
		for(int i = 0;i < cardNum.Length;i++){
			cardNum[i] = i;
		}

		card = Resources.Load("Prefabs/Card") as GameObject;
		cardPos = GameObject.Find("Canvas/Panel/CardPos");
		gameData = GameObject.Find("Canvas/Panel/GameData").GetComponent<GameData>();	
		notice = GameObject.Find("Canvas/Panel/UI/Notice");

		doCardShuffle = GameObject.Find("Canvas/Panel/UI/CardShuffle");
		startRule = GameObject.Find("Canvas/Panel/LocalRule");
		adfurikunUtility = GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>();
		adfurikunUtility.showBannerAd(0);

		// Until story entry 2 is marked read, the game is handicapped: the human is dealt strong
		// cards, CPU bids are forced to one suit and no record is saved.
		if(!SingletonMonoBehaviour<DataManager>.Instance.readStory[2]){
			isHandicap = true;
		}

		if(SingletonMonoBehaviour<DataManager>.Instance.oldSceneName != "Main"){
			// A fresh game keeps the CardRank button off until MainManager enables it, then picks
			// the seating; a saved game is rebuilt by LoadGame instead.
			if(!SingletonMonoBehaviour<DataManager>.Instance.GetIsDataSave()){	//データロードでないなら
				GameObject.Find("Canvas/Panel/PlayerUI/CardRank").GetComponent<Button>().interactable = false;
				CharacterIDSet();	//キャラのセット
			}
			else{	//データロードなら
				StartCoroutine(LoadGame());
			}
		}
		else{
			// Reuses the previous scene's seat-to-character mapping; the array is shared by
			// reference, not copied.
			characterID = SingletonMonoBehaviour<DataManager>.Instance.oldCharaID;
			StartCoroutine(SetCharacter());
		}
	}

	public int GetState(){
		return state;
	}

	public int GetNapoleonNum(){
		return napoleonNum;
	}

	public int GetAdjutantNum(){
		return adjutantNum;
	}

	public int GetCardMaxNum(){
		return cardMaxNum;
	}

	/// <summary>
	/// Seat 0 always keeps character 0, and seats 1 up to lockNum-1 are shuffled among the leading
	/// run of characters whose lock flag is true.
	/// </summary>
	private void CharacterIDSet(){
		for(int i = 0;i < characterID.Length;i++){
			characterID[i] = i;
		}

		// lockNum ends at the index of the first false flag, or at the array length if none is
		// false; e.g. flags true,true,true,true,false give 4, so only IDs 1-3 are shuffled and
		// later IDs stay in place.
		int lockNum = 0;
		for(lockNum = 0;lockNum < SingletonMonoBehaviour<DataManager>.Instance.characterLock.Length;lockNum++){
			if(!SingletonMonoBehaviour<DataManager>.Instance.characterLock[lockNum]){
				break;
			}
		}

		// Random.Range with ints excludes its upper bound, so targets fall in 1..lockNum-1 and
		// index 0 is never touched; with lockNum 0 or 1 the loop does nothing.
		for(int i = 1;i < lockNum;i++){
			int target = Random.Range(1,lockNum);
			int temp = characterID[i];  
			characterID[i] = characterID[target];  
			characterID[target] = temp;  
		}
		StartCoroutine(SetCharacter());	//キャラのセットを待つ
	}

	/// <summary>
	/// Fills each seat's portrait and name, then waits in turn for the handicap notice and the
	/// local-rule panel before starting the cut-in and the deal; both waits use isStop, so they
	/// have to run one after the other.
	/// </summary>
	private IEnumerator SetCharacter(){
		yield return 0;
		Data data = new Data();	//キャラの名前を取得するためにデータクラスを取得

		for(int i = 0;i < characterData.Length;i++){
			characterData[i].SetPlayerNum(characterID[i]);
			characterData[i].SetFace(FACE.NORMAL);

			// A false lock flag shows the seat as a dark silhouette with a placeholder name.
			if(!SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[i]]){	//ロックされていたらシルエットに	
				GameObject.Find("Canvas/Panel/Face/Player" + (i+1)).GetComponent<Image>().color = new Color(0.1f,0.1f,0.1f,1);
				playerName[i] = "？？？";
			}
			else{	//ロックされていなければ名前をゲット
				playerName[i] = data.GetCharacterName((CHARACTER)characterID[i]);
			}
		}

		StartCutIn startCutIn = GameObject.Find("Canvas/Panel/StartCutIn").GetComponent<StartCutIn>();
		startCutIn.SetCharData(characterID);

		if(isHandicap){
			yield return StartCoroutine(Notice("ストーリーの三話を読むまでは\n戦績にはカウントされません。",true));
		}

		// The rule panel appears if any of the first three local-rule flags is set.
		if(SingletonMonoBehaviour<DataManager>.Instance.localLock[0]||
		   SingletonMonoBehaviour<DataManager>.Instance.localLock[1]||
		   SingletonMonoBehaviour<DataManager>.Instance.localLock[2]){
			yield return StartCoroutine(StartRule());
		}

		// OpenTheGame is started by name so that OnResetGame can stop it with
		// StopCoroutine(string).
		startCutIn.StartCoroutine("Move");
		StartCoroutine("OpenTheGame");
	}

	/// <summary>
	/// Deals a hand: shuffles cardNum, plays the decorative deal, creates each seat's ten real
	/// cards and the face-down extras, sorts the hands and starts RoleDecide. It runs again after
	/// an all-pass round or OnResetGame, once DeleteCard has cleared the table.
	/// </summary>
	private IEnumerator OpenTheGame(){			
		yield return 0;
		
		for(int i = 0;i < 5;i++){
			characterData[i].SetName(playerName[i]);
		}

		cardPos.GetComponent<Image>().enabled = true;
		// Pause stays off through dealing and bidding; MainManager turns it back on.
		gameData.transform.FindChild("Pause").GetComponent<Button>().interactable = false;	//ポーズボタンを押せないように

		if(!isHandicap){
			CardShuffle();	//カードのシャッフル
		}
		else{
			HandicapShuffle();	//ハンデ付き	
		}

		for(int i = 0;i < 5;i++){
			// DummyCardOut only animates throwaway cards; the real cards come from CardOut.
			StartCoroutine(DummyCardOut(i));	//種寝かし	
		}

		// The four CPU deals run in parallel and only the human deal is awaited.
		for(int i = 1;i < 5;i++){
			StartCoroutine(CardOut(i));	//プレイヤー以外に配る
		}
		yield return StartCoroutine(CardOut(0));	//プレイヤーに配る

		// Extras go into CardPos/Card1 up to Card(max-1): without a joker max is 3, giving two
		// extras from cardNum[50] and [51]; with a joker max is 4, which adds cardNum[52].
		int max = 0;
		if(SingletonMonoBehaviour<DataManager>.Instance.isJoker){
			max = 4;
		}
		else{
			max = 3;
		}

		for(int i = 1;i < max;i++){	//残りの３枚を配る
			GameObject threeCard = cardPos.transform.FindChild("Card" + i).gameObject;	
			GameObject newCard = Instantiate(card) as GameObject;
			newCard.transform.position = threeCard.transform.position;
			newCard.transform.SetParent(threeCard.transform);
			// Extras stay face-down at field scale until NapoleonCardSelect moves them into the
			// Napoleon's hand.
			newCard.GetComponent<CardData>().SetBack(true);
			newCard.name = "Card";
			newCard.transform.localScale = fieldScale;
			newCard.GetComponent<CardData>().SetNum(cardNum[49+i]);	//最後の３枚を割り当て
			newCard.transform.position = threeCard.transform.position;
		}
		cardPos.GetComponent<Image>().enabled = false;
		yield return new WaitForSeconds(0.2f);

		CardSort();

		// The shuffle prompt shows at most once per scene, since isShuffle stays true, and never
		// in a handicap game, whose deck is stacked.
		if(!isShuffle && !isHandicap){
			yield return StartCoroutine(DoCardShuffle());
		}

		StartCoroutine(RoleDecide());	//役決め
		yield return 0;
	}

	/// <summary>
	/// Swaps each position with a random position anywhere in the deck; Random.Range(0, Length)
	/// never returns Length, so indices stay in range.
	/// </summary>
	private void CardShuffle(){	//ランダムで入れ替え
		for(int i = 0;i < cardNum.Length;i++){
			int target = Random.Range(0, cardNum.Length);
			int temp = cardNum[i];  
			cardNum[i] = cardNum[target];  
			cardNum[target] = temp;  
		}
	}

	/// <summary>
	/// Stacks the human hand: positions 1-5, which seat 0 receives, are swapped with the last five
	/// positions of the chosen suit's block of 13, and position 0 is left alone. On the first deal
	/// cardNum is still 0..n-1, and under the suit*13+rank-1 encoding LoadGame uses, offsets 8-12
	/// are ranks 9-13 and position 0 is suit 0 rank 1; e.g. handicapSuit 2 swaps positions 1-5 with
	/// 34-38.
	/// </summary>
	private void HandicapShuffle(){
		handicapSuit = Random.Range(0,4);	//強いカードを集める用のスート
		for(int i = 1;i < 6;i++){	//ジョーカーとスート用のスペードのカードは動かさない
			int target = Random.Range(0, cardNum.Length);

			int temp = cardNum[i];  
			cardNum[i] = cardNum[handicapSuit * 13 + (7 + i)];  //Kから強いカードを配る	
			cardNum[handicapSuit * 13 + (7 + i)] = temp;  
		}

		// Positions 6 onward are shuffled only among themselves, so the five stacked cards and
		// position 0 stay in the human hand.
		for(int i = 6;i < cardNum.Length;i++){	//後のカードはシャッフル
			int target = Random.Range(6, cardNum.Length);
			int temp = cardNum[i];  
			cardNum[i] = cardNum[target];  
			cardNum[target] = temp;  
		}		
	}

	/// <summary>
	/// Decorative deal for seat name: ten face-down cards each fly toward the seat for 0.18 seconds
	/// at 0.1 units per frame and are then destroyed, so they never carry card data.
	/// </summary>
	private IEnumerator DummyCardOut(int name){	//種寝かしの作成()
		for(int i = 0;i < 10;i++){
			// Plays the deal sound on every card for seat 0, every second card for seat 1, up to
			// every fifth card for seat 4, thinning the sound across the five parallel deals.
			if(i%(name+1) == 0){
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(6);
			}
			GameObject hand = characterData[name].transform.FindChild("HaveCard").gameObject;	
			GameObject newCard = Instantiate(card) as GameObject;
			newCard.transform.position = cardPos.transform.position;
			newCard.transform.SetParent(GameObject.Find("Canvas/Panel").transform);
			// Sibling index 1 draws the flying card behind the panel's later children.
			newCard.transform.SetSiblingIndex(1);
			newCard.transform.localScale = new Vector3(1,1,1);
			newCard.GetComponent<CardData>().SetBack(true);

			float cardTime = 0;
			while(cardTime < 0.18f){
				newCard.transform.position = newCard.transform.position + (hand.transform.position - newCard.transform.position).normalized * 0.1f;
				cardTime += Time.deltaTime;
				yield return 0;
			}
			Destroy(newCard);
		}
	}

	/// <summary>
	/// Creates the ten real cards of seat name, numbered cardNum[name*10] to cardNum[name*10+9],
	/// and flies them one at a time from the deck to the hand.
	/// </summary>
	private IEnumerator CardOut(int name){	//自分が持っているカードを出現させる
		for(int i = 0;i < 10;i++){
			GameObject hand = characterData[name].transform.FindChild("HaveCard").gameObject;	
			GameObject newCard = Instantiate(card) as GameObject;
			newCard.transform.position = cardPos.transform.position;
			newCard.transform.SetParent(hand.transform);
			newCard.name = "Card";
			// The card is invisible while it flies; on arrival a human card turns white, while CPU
			// cards stay clear and shrink to 0.1 scale.
			newCard.GetComponent<Image>().color = Color.clear;
			newCard.transform.localScale = handScale;	//大きさを変える

			if(hand.transform.parent.name != "Player1"){
				newCard.GetComponent<CardData>().SetBack(true);
			}

			newCard.GetComponent<CardData>().SetNum(cardNum[name*10 + i]);

			float x = 0;
			float y = 0;
			// The human hand is two rows of five: card 2 lands 1.7 right on the top row, and card
			// 7 at (7-5)*0.85 = 1.7 right and 1.2 down.
			if(i >= 5){	//手札が前後する用	
				x = cardPosOffset.x;
				y = cardPosOffset.y;
			}
			Vector3 cardOffset = Vector3.zero;
			// CPU cards get no offset and pile up on the hand anchor.
			if(hand.transform.parent.name == "Player1"){	//カードが重なりすぎてしまうのでプレイヤー以外は重なる	
				cardOffset = new Vector3((i-x)*offset ,y, 0);
			}

			// Each frame the card closes (remaining / cardSpeed) * deltaTime of the gap, stops
			// once within 0.3 units and then snaps exactly onto its slot.
			while(Vector3.Distance(newCard.transform.position, hand.transform.position + cardOffset) > 0.3f){
				newCard.transform.position += (hand.transform.position + cardOffset - newCard.transform.position) / cardSpeed * Time.deltaTime;
				yield return 0;
			}
			if(hand.transform.parent.name == "Player1"){
				newCard.GetComponent<Image>().color = Color.white;
			}
			else{
				newCard.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
			}
			newCard.transform.position = hand.transform.position + cardOffset;
		}
	}

	/// <summary>
	/// Sorts each hand by suit, then by rank within suits 0-3, with bubble passes over the child
	/// order. Suit and rank are exchanged through SetData instead of moving objects, so each
	/// GameObject keeps its slot and only the shown values move; suit 4 cards are ordered by suit
	/// only.
	/// </summary>
	private void CardSort(){	//カード並び変え	
		for(int player = 0;player < 5;player++){
			GameObject haveCard = characterData[player].transform.FindChild("HaveCard").gameObject;
			GameObject[] card = new GameObject[haveCard.transform.childCount]; 

			int i = 0;
			foreach(Transform child in haveCard.transform){
				card[i] = child.gameObject;
				i++;
			}
			// Each pass bubbles the smallest remaining suit down to position i; e.g. suits 2,0,1
			// become 0,2,1 and then 0,1,2.
			for(i = 0;i < card.Length-1;i++){	//マーク別で並び変え
				for(int j = card.Length-1;j > i;j--){
					if(card[j].GetComponent<CardData>().GetSuit() < card[j-1].GetComponent<CardData>().GetSuit()){
						int tempNum = card[j].GetComponent<CardData>().GetSuit();
						int tempRank = card[j].GetComponent<CardData>().GetRank();
						card[j].GetComponent<CardData>().SetData(card[j-1].GetComponent<CardData>().GetSuit(),card[j-1].GetComponent<CardData>().GetRank());
						card[j-1].GetComponent<CardData>().SetData(tempNum,tempRank);
					}
				}
			}
			// Ranks are compared only between neighbours that are both of suit mark, which works
			// because the suit pass has already made each suit contiguous.
			for(int mark = 0;mark < 4;mark++){	//マークが同じならランクを揃える			
				i = 0;
				for(;i < card.Length-1;i++){
					for(int j = card.Length-1;j > i;j--){
						if(card[j].GetComponent<CardData>().GetSuit() == mark && card[j-1].GetComponent<CardData>().GetSuit() == mark && card[j].GetComponent<CardData>().GetRank() < card[j-1].GetComponent<CardData>().GetRank()){
							int tempNum = card[j].GetComponent<CardData>().GetSuit();
							int tempRank = card[j].GetComponent<CardData>().GetRank();
							card[j].GetComponent<CardData>().SetData(card[j-1].GetComponent<CardData>().GetSuit(),card[j-1].GetComponent<CardData>().GetRank());
							card[j-1].GetComponent<CardData>().SetData(tempNum,tempRank);
						}
					}
				}
			}
		}	
	}

	/// <summary>
	/// Runs the bidding in rounds over seats 0-4. A bid is a suit and a count, count 0 meaning
	/// pass, and each bid must beat the highest count so far. Rounds repeat until exactly one seat
	/// holds a bid; that seat becomes Napoleon, names the adjutant card and receives the extras. If
	/// every seat passes, the hand is redealt.
	/// </summary>
	private IEnumerator RoleDecide(){
		int[] suit = new int[6]; //5人分がそれぞれ出したトランプのマーク(一番強いのを選べるのはナポレオンだけだから)
		int[] selectNum = new int[6];  //各人が出したカードの数
		// Highest count so far; 11 means no raise yet, so the lowest bid is 12.
		int maxNum = 11;  //ナポレオンが進める最小枚数	
		bool isPlayerPass = false;

		GameObject candidacy = GameObject.Find("Canvas/Panel/UI/Candidacy");
		GameObject adjutant = GameObject.Find("Canvas/Panel/UI/Adjutant");
		candidacy.GetComponent<Candidacy>().SetMinNum(maxNum+1);	//出す枚数の下限を設定
		// Holds isPlayerPass as it was at the end of the previous round, which marks the round in
		// which the human first passes.
		bool oldPass = isPlayerPass;

		while(true){	//準備
			for(int i = 0;i < 5;i++){	//各々がナポレオンに立候補できるかどうかを考える		
				GameObject player = characterData[i].transform.FindChild("HaveCard").gameObject;

				if(player.transform.parent.name == "Player1"){
					// When candidacyLock is false the human cannot bid and passes automatically
					// every round.
					if(SingletonMonoBehaviour<DataManager>.Instance.candidacyLock){
						if(!isPlayerPass){
							yield return StartCoroutine(OpenDialogue(candidacy));	//出す予定の札を選びウィンドウ
							suit[0] = selectSuit;
							selectNum[0] = selectRank;
							// The dialogue reports a pass as suit 0 rank 0; once the human has
							// passed, they are not asked again and seat 0 keeps 0.
							if(suit[0] == 0 && selectNum[0] == 0){
								isPlayerPass = true;	//パスを選んだ(出す札ナシ)
							}
						}
					}
					else{
						suit[0] = 0;
						selectNum[0] = 0;
						isPlayerPass = true;	//パスを選んだ(出す札ナシ)	
					}
				}
				else{		
					// If the human passed in this round and the count has already risen above 11,
					// the rest of the round is skipped, so the remaining CPU seats keep their bids
					// from the previous round.
					if(!oldPass && isPlayerPass && maxNum > 11){	//前人が誰もパスをせず、今パスしたならナポレオン決定	
						break;	
					}			
					
					// The AI receives the minimum legal count maxNum+1 and the human's pass state,
					// and writes its suit and count straight into the arrays.
					player.GetComponent<EnemyAI>().Decide(out suit[i], out selectNum[i], maxNum+1, isPlayerPass);	//ナポレオン決定ではないならその他決める	
					GameObject cpuCandidacy = GameObject.Find("Canvas/Panel/CPU_Candidacy/Player" + (i+1));
					cpuCandidacy.SetActive(true);	

					// In a handicap game every CPU bid is moved to handicapSuit.
					if(isHandicap && selectNum[i] != 0){	//ハンデをつけているならジョーカー以外を排除したスートを出す
						suit[i] = handicapSuit;
					}

					cpuCandidacy.GetComponent<CPU_Candidacy>().SetData(suit[i],selectNum[i]);
				}
					
				// The running highest only moves once it is above 11, so within the first round
				// every CPU is offered the same minimum of 12; after each round maxNum is
				// recomputed from the bids below.
				if(maxNum > 11 && selectNum[i] > maxNum){	//最大値を更新したら
					maxNum = selectNum[i];
					if(i != 1){
						yield return new WaitForSeconds(0.2f);	
					}
				}
				yield return 0;
			}
			oldPass = isPlayerPass;

			yield return new WaitForSeconds(0.5f);

			// All five counts are zero: the table is cleared, the CPU bid labels for seats 2-5 are
			// hidden and OpenTheGame restarts by name, reshuffling the current deck order.
			if(selectNum[0]==0 && selectNum[1]==0 && selectNum[2]==0 && selectNum[3]==0 && selectNum[4]==0){		
				DeleteCard();
				for(int i = 2;i <= 5;i++){
					GameObject CPU = GameObject.Find("Canvas/Panel/CPU_Candidacy/Player" + i);
					CPU.SetActive(false);
				}

				yield return StartCoroutine(Notice("全員パスだったので\n仕切り直します。",false));
				StartCoroutine("OpenTheGame");
				yield break;
			}

			// Counts the seats still bidding; napoleonNum and maxNum end at the last such seat,
			// which decides the outcome only when exactly one seat bid.
			int noPass = 0;
			for(int i = 0;i < 5;i++){	//パスした人数カウント
				if(selectNum[i] != 0){	
					noPass++;
					napoleonNum = i;	//ナポレオンを仮決定するが被ったら変わる
					maxNum = selectNum[i];  //そのときの上限値も変える
				}
			}
											
			// With several bidders, finds the top count and how many seats share it; maxMenber
			// starts at 1 for seat 0, drops to 0 on a new maximum and then counts it. E.g. counts
			// 13,14,0,14,0 give maxNum 14 with 2 holders.
			if(noPass > 1){	//被った
				int maxMenber = 1;
				maxNum = selectNum[0];
				for(int j = 1;j < 5;j++){
					if(maxNum < selectNum[j]){  //より大きい掲示している人が出たら
						maxNum = selectNum[j];
						maxMenber = 0;
					}
					if(maxNum == selectNum[j]){  //同じ人数を掲示している人がいたら
						maxMenber++;
					}
				}
				// If the human alone holds the top bid, their next minimum stays at that count so
				// they can keep it; otherwise they must go one higher.
				if(maxNum == selectNum[0] && maxMenber == 1){
					candidacy.GetComponent<Candidacy>().SetMinNum(maxNum);
				}
				else{
					candidacy.GetComponent<Candidacy>().SetMinNum(maxNum+1);
				}
			}
			else{	//ナポレオンを確定	
				Data data = new Data();
				string napoleonName = "";

				if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[napoleonNum]]){
					napoleonName = data.GetCharacterName((CHARACTER)characterID[napoleonNum]);
				}
				else{
					napoleonName = "？？？";
				}

				yield return StartCoroutine(Notice("ナポレオンは" + napoleonName + "です。",false));

				for(int i = 2;i <= 5;i++){	//掲示表示を切る
					GameObject CPU = GameObject.Find("Canvas/Panel/CPU_Candidacy/Player" + i);
					CPU.SetActive(false);
				}

				// The sole bidder's count becomes the target that Result compares with the
				// Napoleon side's won cards.
				napoleonGoalNum = maxNum;	//ナポレオンの必要枚数を格納
			
				// The Napoleon's bid suit becomes trump; SetBackJack then derives the partner suit
				// whose jack also ranks specially.
				trump = suit[napoleonNum];	//何を切り札にするかを格納	
				SetBackJack();

				// The Napoleon leads the first trick.
				turnPlayer = napoleonNum;	//ナポレオン→副官→それ以外の順で始める
				gameData.SetNapoleon(napoleonName, trump, maxNum);	//ゲーム画面にナポレオン情報をセット

				for(int i = 0;i < characterData.Length;i++){	//ナポレオンと副官を分ける
					if(napoleonNum == i){
						characterData[i].SetPosition(POSITION.NAPOLEON);
					}
					else{
						characterData[i].SetPosition(POSITION.OTHER);
					}
				}

				PlayerFrameSet();

				if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[napoleonNum]]){
					int[] talkData = new int[3];
					talkData[0] = characterID[napoleonNum];
					talkData[1] = -1;
					talkData[2] = 0;
					yield return GameObject.Find("Canvas/Panel/Talk").GetComponent<GameTalk>().StartCoroutine("NapoleonTalk",talkData);
				}
				// The human names the adjutant card in a dialogue and a CPU Napoleon names it
				// through its AI; adjutantData, filled by SetAdjutant, is read right after this.
				if(napoleonNum == 0){	//自身がナポレオンならば
					yield return StartCoroutine(OpenDialogue(adjutant));	//副官指名
				}
				else{
					GameObject player = characterData[napoleonNum].transform.FindChild("HaveCard").gameObject;
					player.GetComponent<EnemyAI>().SelectNapoleonCard();	//ナポレオンのAIを呼び出し、副官を指名させる
				}

				gameData.SetAdjutant(adjutantData[0],adjutantData[1]); //副官セピア設置

				// Only a CPU Napoleon's choice is announced; suits 0-3 print as spade, club,
				// diamond and heart, ranks 1, 11, 12 and 13 as A, J, Q and K, and other ranks as
				// digits.
				if(napoleonNum != 0){
					string adSuit = "";
					switch (adjutantData[0]) {
					case 0:
						adSuit = "スペード";
						break;
					case 1:
						adSuit = "クラブ";
						break;
					case 2:
						adSuit = "ダイヤ";
						break;
					case 3:
						adSuit = "ハート";
						break;
					}
					string adRank = "";
					switch (adjutantData[1]) {
					case 1:
						adRank = "A";
						break;
					case 11:
						adRank = "J";
						break;
					case 12:
						adRank = "Q";
						break;
					case 13:
						adRank = "K";
						break;
					default:
						adRank = adjutantData[1].ToString();
						break;
					}
					yield return StartCoroutine(Notice("副官カード：" + adSuit + "の" + adRank,false));
				}
					
				// Started without waiting; RoleDecide ends here.
				StartCoroutine(NapoleonCardSelect());	//ナポレオン、副官に手札を移動させる
				break;
			}
		}
	}

	/// <summary>
	/// Destroys every card in the five hands and the three extra slots, leaving won piles and
	/// played cards alone; Unity destroys objects at the end of the frame, so they are still found
	/// as children until then.
	/// </summary>
	private void DeleteCard(){
		for(int i = 0;i < 5;i++){
			foreach(Transform child in characterData[i].transform.FindChild("HaveCard")){
				Destroy(child.gameObject);
			}	
		}
		for(int i = 1;i <= 3;i++){
			foreach(Transform child in GameObject.Find("Canvas/Panel/CardPos/Card" + i).transform){
				Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Public redeal: clears the table and restarts OpenTheGame, which StopCoroutine(string) can
	/// stop because it is always started by name.
	/// </summary>
	public void OnResetGame(){
		DeleteCard();
		StopCoroutine("OpenTheGame");
		StartCoroutine("OpenTheGame");
	}

	/// <summary>
	/// Shows the shuffle prompt and waits until SetStop(false) is called.
	/// </summary>
	private IEnumerator DoCardShuffle(){	
		isShuffle = true;
		doCardShuffle.SetActive(true);

		isStop = true;
		while(isStop){
			yield return 0;
		}
		doCardShuffle.SetActive(false);
	}

	private IEnumerator StartRule(){
		startRule.SetActive(true);

		isStop = true;
		while(isStop){
			yield return 0;
		}
		startRule.SetActive(false);
	}

	/// <summary>
	/// Stores the named adjutant card and finds its holder by scanning the hands seat by seat. Only
	/// HaveCard children are searched, so a card lying in the extra slots or in no hand leaves
	/// adjutantNum equal to napoleonNum, and the Napoleon plays alone.
	/// </summary>
	public void SetAdjutant(int s, int r){
		adjutantData[0] = s;
		adjutantData[1] = r;

		for(int player = 0;player < 5;player++){	
			GameObject card = characterData[player].transform.FindChild("HaveCard").gameObject;
			foreach(Transform child in card.transform){
				if(child.GetComponent<CardData>().GetSuit() == s && child.GetComponent<CardData>().GetRank() == r){
					adjutantNum = player;
					return;
				}
			}
		}
		adjutantNum = napoleonNum;	
	} 

	/// <summary>
	/// Moves the extra cards from the CardPos slots into the Napoleon's hand one after another,
	/// then starts the discard: the human marks cards in SelectPlayer, while a CPU Napoleon sorts
	/// its hand and runs its AI's TrashCard.
	/// </summary>
	private IEnumerator NapoleonCardSelect(){
		GameObject player = characterData[napoleonNum].transform.FindChild("HaveCard").gameObject;	//役割が決まった人の手札
		// Human extras go to a third row 1.25 above the hand anchor at offset*1, offset*2 and so
		// on; e.g. the second extra lands at x 1.7.
		float x = 1;
		const float y = 1.25f;
		for(int i = 1;i <= 3;i++){	
			GameObject threeCard = cardPos.transform.FindChild("Card" + i).gameObject;	//場にある三枚の手札
			foreach(Transform child in threeCard.transform){	

				Vector3 endPos;

				if(player.transform.parent.name == "Player1"){
					endPos = player.transform.position + new Vector3(offset*x,y,0);
				}
				else{
					// CPU extras fly to the seat object and are then made invisible like the rest
					// of that hand.
					endPos = characterData[napoleonNum].transform.position;
				}

				child.SetParent(player.transform);	
				while(Vector3.Distance(child.transform.position, endPos) > 0.3f){
					child.transform.position += (endPos - child.transform.position) / cardSpeed * Time.deltaTime;
					yield return 0;
				}
				child.transform.position = endPos;	

				// Slot 1 and slot 3 cards go to sibling index 0 and slot 2 to index 1, so the
				// extras sit at the front of the hand's child order.
				if(i%3 == 0){	//場にある手札が0,1,2となっているために場合分け
					child.transform.SetSiblingIndex(0);
				}
				else{
					child.transform.SetSiblingIndex(i-1);
				}

				child.transform.localScale = handScale;	

				if(player.transform.parent.name == "Player1"){	//プレイヤーなら見えるが、ほか4人は見えない
					child.GetComponent<CardData>().SetBack(false);
				} 
				else{				
					child.GetComponent<Image>().color = Color.clear;  
				}
				x += 1;
			}
		}
		yield return 0;

		if(player.transform.parent.name == "Player1"){
			StartCoroutine(SelectPlayer());	//プレイヤーだったら捨てるカードの選択を始める
		}
		else{
			CardSort();	
			yield return player.GetComponent<EnemyAI>().StartCoroutine("TrashCard");	//ナポレオンがAIならカード捨て選択開始	
		}
	}

	/// <summary>
	/// Lets the human mark discards among all hand cards, waits until more than trashNum are
	/// marked, then locks the hand and opens the discard dialogue.
	/// </summary>
	private IEnumerator SelectPlayer(){	//プレイヤー用
		GameObject trash = GameObject.Find("Canvas/Panel/UI/TrashCard");
		// 52 cards give trashNum 1, so the wait ends at 2 marked cards, matching the two extras;
		// with the joker it is 2 and ends at 3, which brings the Napoleon back to ten cards.
		int trashNum = cardMaxNum - 51;	//最終的にナポレオンは10枚のカードで勝負するため、その分余らせる

		foreach(Transform child in characterData[0].transform.FindChild("HaveCard")){	//予め見えるようにしておいて
			child.GetComponent<CardData>().SetState(CARDSTATE.SELECT);	
		}
		yield return 0;
		while(true){
			int selectNum = 0;
			foreach(Transform child in characterData[0].transform.FindChild("HaveCard")){	
				if(child.GetComponent<CardData>().GetSelect()){	
					selectNum++;
				}
			}
			if(selectNum > trashNum){	//捨てるカードがそろったらウィンドウ開始
				break;
			}
			yield return 0;
		}
		foreach(Transform child in characterData[0].transform.FindChild("HaveCard")){
			child.GetComponent<CardData>().SetState(CARDSTATE.NONE);	
		}
		yield return StartCoroutine(OpenDialogue(trash));
	}

	/// <summary>
	/// Shows a dialogue and waits until SetDialogue(false); isDialogue is a single flag, so
	/// dialogues must not overlap.
	/// </summary>
	private IEnumerator OpenDialogue(GameObject dialogue){	//ウィンドウ待ち
		isDialogue = true;
		dialogue.SetActive(true);

		while(isDialogue){
			yield return 0;
		}
		dialogue.SetActive(false);	
	}

	/// <summary>
	/// Passing false closes whatever dialogue OpenDialogue is waiting on.
	/// </summary>
	public void SetDialogue(bool b){	//副官の選択終了タイミングでダイアログを消す
		isDialogue = b;
	}

	/// <summary>
	/// Bid chosen in the candidacy dialogue; RoleDecide reads it after the dialogue closes, with
	/// 0,0 meaning pass.
	/// </summary>
	public void SetSelectCardData(int s, int r){	//プレイヤーが選んだ札の強さを代入
		selectSuit = s;
		selectRank = r;
	}

	public int GetTrump(){
		return trump;
	}

	/// <summary>
	/// Maps the current seat to its character ID.
	/// </summary>
	public int GetTurnPlayerID(){
		return characterID[turnPlayer];	
	}

	public int GetTurnPlayer(){
		return turnPlayer;	
	}

	public bool GetIsHandicap(){
		return isHandicap;
	}

	/// <summary>
	/// Won-card counts per seat, taken from the children of each GetCard pile.
	/// </summary>
	public int[] GetPlayerGetCard(){
		int[] getNum = new int[5];

		for(int i = 0;i < getNum.Length;i++){
			getNum[i] = characterData[i].transform.FindChild("GetCard").childCount;
		}

		return getNum;

	}

	/// <summary>
	/// Lays out the human's remaining hand in the same two-row grid CardOut uses, by child order,
	/// then sorts the values; since CardSort swaps data, the sorted values appear in grid order.
	/// E.g. child n 5 goes to x 0, y -1.2.
	/// </summary>
	public virtual void CardPositionReset(){		
		GameObject hand = characterData[0].transform.FindChild("HaveCard").gameObject;	

		int n = 0;
		foreach (Transform child in hand.transform){	
			float x = 0;
			float y = 0;
			if(n >= 5){	//手札が前後する用	
				x = cardPosOffset.x;
				y = cardPosOffset.y;
			}
			child.position = hand.transform.position + new Vector3((n-x)*offset,y,0);
			n++;
		}
		CardSort();
	}

	/// <summary>
	/// Plays tricks until turn reaches 10, one per card of a ten-card hand. Each trick asks seats
	/// in order from turnPlayer, waits for each card to appear under PlayerCard/PlayerN, judges the
	/// winner, reveals the adjutant when its card is played, updates faces and scores, moves honor
	/// cards to the winner's pile and lets the winner lead the next trick. Result follows the last
	/// trick.
	/// </summary>
	private IEnumerator MainManager(){
		// From here a pause writes a save and GetState reports 1.
		state = 1;	//ステートを上げ準備完了	
		isSave = true;	//セーブが出来る

		GameObject feeling = GameObject.Find("Canvas/Panel/UI/Feeling");
		gameData.transform.FindChild("Pause").GetComponent<Button>().interactable = true;	//ポーズボタンを押せるように
		GameObject.Find("Canvas/Panel/PlayerUI/CardRank").GetComponent<Button>().interactable = true;	//ランクボタンを押せるように

		while(turn < 10){	//ゲーム９回＋終了時の１回 = 10回
			for(int i  = 0;i < 5;i++){	//全員のカードの状態を初期化
				foreach(Transform child in characterData[i].transform.FindChild("HaveCard")){
					child.GetComponent<CardData>().SetState(CARDSTATE.NONE);
				}
			}

			yield return 0;

			int[] suit = new int[5];  //5人分がそれぞれ出したトランプのマーク
			int[] rank = new int[5];  //5人分がそれぞれ出したトランプの数字
			int[] cardRank = new int[5];  //各プレイヤーが出したカードの強さ

			int fieldCardNum = 0;

			// Cards already on the table are counted so that a trick resumed from a save continues
			// at the right position; in a fresh trick the count is 0.
			for(int i  = 1;i <= 5;i++){
				if(GameObject.Find("Canvas/Panel/PlayerCard/Player" + i + "/Card")){	//既に場にあるカードの数を数える
					fieldCardNum++;				
				}
			}

			for(int i = fieldCardNum;i < 5;i++){
				GameObject player = characterData[turnPlayer].transform.FindChild("HaveCard").gameObject;

				bool haveSuit = false;	//持っているカードのマークが場に出ているカードと同じ物があるか

				foreach(Transform child in player.transform){	//あるか判定
					if(nowSuit == child.GetComponent<CardData>().GetSuit()){
						haveSuit = true;
						break;
					}
				}

				foreach(Transform child in player.transform){
					// A card is playable if it leads, follows the led suit, the hand holds none of
					// the led suit, or it is the joker (suit 4), which can be played at any time.
					if(i == 0 || nowSuit == child.GetComponent<CardData>().GetSuit() || (i > 0 && !haveSuit) || child.GetComponent<CardData>().GetSuit() == 4){	//一回目の出す人か場に出ているカードのマークと同じか場にあるカードと同じが無いならば選択可能にする	
						child.GetComponent<CardData>().SetState(CARDSTATE.SELECT);	
					}
					else{
						// Only the human's unplayable cards get NotSuit; CPU cards are just set to
						// NONE.
						if(turnPlayer == 0){
							child.GetComponent<CardData>().NotSuit();   //マーク違い時は選択処理できないようにする
						}
						else{
							child.GetComponent<CardData>().SetState(CARDSTATE.NONE); //マーク違い時は選択処理できないようにする
						}
					}
				}

				if(player.transform.parent.name == "Player1"){
					// Polls every frame until the human's chosen card appears under
					// PlayerCard/Player1.
					while(!GameObject.Find("Canvas/Panel/PlayerCard/Player1").transform.FindChild("Card")){	//プレイヤーが選んで場にカードが出るのを待つ
						yield return 0;
					}
					foreach(Transform child in characterData[0].transform.FindChild("HaveCard")){	
						child.GetComponent<CardData>().SetState( CARDSTATE.NONE );	//触れないようにして終了
						child.GetComponent<CardData>().NotSelect();
					}
					yield return new WaitForSeconds(0.25f);	
				}
				else{
					bool isTop = false;
					if(i == 0){
						isTop = true;
					}
					// isTop tells the AI that it is leading.
					player.GetComponent<EnemyAI>().CardSelect(isTop, turnPlayer);	//AIに通知
					while(!GameObject.Find("Canvas/Panel/PlayerCard/Player" + (turnPlayer+1)+"/Card")){	//AIが場にカードを出しきるまで
						yield return 0;
					}
					yield return new WaitForSeconds(0.1f);	
				}

				CardData takeCard = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (turnPlayer+1)).transform.FindChild("Card").GetComponent<CardData>();
				// Moving the seat's table slot to sibling index i orders the slots by play order,
				// so later plays are drawn on top.
				takeCard.transform.parent.SetSiblingIndex(i);	//場に出たカードの場所を変える

				// The first card fixes the led suit; a joker lead makes trump the led suit.
				if(i == 0){	//一人目が出したカードにそのマークを格納	
					if(takeCard.GetSuit() == 4){
						nowSuit = trump;
					}
					else{
						nowSuit = takeCard.GetSuit();	
					}
				}

				// Seats advance 0 to 4 and back to 0 whoever leads; e.g. a trick led by seat 3 is
				// played 3,4,0,1,2.
				if(turnPlayer < 4){	//選択番号順はプレイヤー１→２→３→４→５→番号なしで一巡だがturnPlayerはナポレオンの照準
					turnPlayer++;		//よって、先に選ばせたいためにインクリメント
				}
				else{
					turnPlayer = 0;		
				}
			}		
	
			// All five slots hold a card here; suit, rank and power per seat go to Judge.
			for(int i = 0;i < 5;i++){	//5人全員の情報を格納
				CardData nowCard = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (i + 1) + "/Card").GetComponent<CardData>();  
				suit[i] = nowCard.GetSuit();  //プレイヤーが出したカードのマーク	
				rank[i] = nowCard.GetRank();  //プレイヤーが出したカードの数字		
				cardRank[i] = nowCard.GetPower();  //プレイヤーが出したカード値
			}

			int topRank = Judge(suit, rank, cardRank, turn);	//判定	
			GameObject.Find("Canvas/Panel/PlayerCard/Player" + (topRank+1)).transform.FindChild("Card").GetComponent<CardData>().StartCoroutine("Flashing");	//勝者のカードを強調する

			// When the adjutant card is played by anyone but the Napoleon, the adjutant is
			// revealed; the seat marked is adjutantNum from SetAdjutant, the holder of that card.
			for(int i = 0;i < suit.Length;i++){	//副官発見調査
				if(suit[i] == adjutantData[0] && rank[i] == adjutantData[1]){		//出されたカードが副官だったら且つナポレオンでない人物が出したなら
					if(napoleonNum != i){
						GameObject adjutantFound = GameObject.Find("Canvas/Panel/UI/AdjutantFound");
						adjutantFound.SetActive(true);
						yield return adjutantFound.GetComponent<AdjutantFound>().StartCoroutine("Move");	//副官発見前に表示
						characterData[adjutantNum].SetPosition(POSITION.ADJUTANT);	//副官を発見した副官人物の色を変える
						isFound = true;	//副官を見つけた

						// The reveal conversation needs both characters unlocked.
						if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[napoleonNum]] &&
						   SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[adjutantNum]]){
							int[] talkData = new int[3];
							talkData[0] = characterID[napoleonNum];
							talkData[1] = characterID[adjutantNum];
							talkData[2] = 1;

							yield return GameObject.Find("Canvas/Panel/Talk").GetComponent<GameTalk>().StartCoroutine("NapoleonTalk",talkData);
						}	

						PlayerFrameSet();	//フレームの色を変える

						Data data = new Data();
						string adjutantName = "";

						if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[adjutantNum]]){
							adjutantName = data.GetCharacterName((CHARACTER)characterID[adjutantNum]);
						}
						else{
							adjutantName = "？？？";
						}

						gameData.SetAdjutantName(adjutantName);	//ゲーム画面にセットする
					}
				}
			}

			// The winner is happy; other seats are sad unless neither they nor the winner is the
			// Napoleon. After the reveal, non-winners are happy only if they are Napoleon or
			// adjutant and one of those two won; Napoleon or adjutant losing to another seat get
			// BIG_SAD, and everyone else is sad.
			for(int i = 0;i < 5;i++){	//表情を変化させる
				int faceNum;
				if(topRank == i){
					faceNum = FACE.HAPPY;
				}
				else{
					faceNum = FACE.SAD;
					if(topRank != napoleonNum && i != napoleonNum){	//ナポレオン以外が勝ったらナポレオン以外は喜ぶ
						faceNum = FACE.HAPPY;
					}
					if(isFound){	//副官を発見したら
						if(topRank == adjutantNum || topRank == napoleonNum){	//発見者かナポレオンが勝っている場合
							if(i == adjutantNum || i == napoleonNum){	//ナポレオンか発見者ならハッピー
								faceNum = FACE.HAPPY;
							}
							else{  //負けたらビックリ
								faceNum = FACE.SAD;
							}
						}
						else if(i == adjutantNum || i == napoleonNum){	//敵方が勝っている場合
							faceNum = FACE.BIG_SAD;
						}
						else{
							faceNum = FACE.SAD;
						}
					}
				} 
				feeling.transform.FindChild("Player" + (i+1).ToString()).GetComponent<Feeling>().StartCoroutine("FeelingAnim",faceNum);
				characterData[i].SetFace(faceNum);
			}
			// Waits on isStop for the notice showing Judge's victoryText to be closed.
			yield return StartCoroutine(Notice(victoryText,false) );
			GameObject.Find("Canvas/Panel/PlayerCard/Player" + (topRank+1)).transform.FindChild("Card").GetComponent<CardData>().FlashStop();	//勝者のカードが強調されるのを終了
			GameObject.Find("Canvas/Panel/PlayerCard/Player" + (topRank+1)).transform.FindChild("Card").GetComponent<Image>().color = Color.white;

			for(int i = 0;i < 5;i++){
				characterData[i].SetFace(FACE.NORMAL);
			}

			// The winner leads the next trick.
			turnPlayer = topRank;	//勝者からゲームを再開させる

			for(int i = 1;i <= 5;i++){	//出したカードを移動させる
				GameObject playCard = GameObject.Find("Canvas/Panel/PlayerCard/Player" + i).transform.FindChild("Card").gameObject;
				// Only ranks 10 and above and aces are kept as won cards, and these are what the
				// goal counts; every other played card is destroyed.
				if(playCard.GetComponent<CardData>().GetRank() >= 10 || playCard.GetComponent<CardData>().GetRank() == 1){	//数字が10以上とエースを獲得
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(6);
					GameObject getCardPos = characterData[topRank].transform.FindChild("GetCard").gameObject;	//自分が獲得した場所
					int haveCard = getCardPos.transform.childCount;	//既に獲得しているかを判定	
	
					// Each won card sits cardOffset right of the pile anchor for every card
					// already there; e.g. the human's fourth card lands 0.3 right, a CPU's 0.15.
					// It moves at a constant 15 units per second and snaps once within 0.5.
					float cardOffset = 0.05f;	//自分以外は全て重ねて獲得する
					float cardSpd = 15;
					if(topRank == 0){	//自分はどっちゃり取る必要がないから広げる
						cardOffset = 0.1f;
					}

					playCard.transform.localScale = getScale;	//大きさ変更

					while(Vector3.Distance(playCard.transform.position, 
							getCardPos.transform.position + Vector3.right*haveCard*cardOffset) > 0.5f){	//誤差調整
						playCard.transform.position += (getCardPos.transform.position + Vector3.right*haveCard*cardOffset - playCard.transform.position).normalized*cardSpd*Time.deltaTime;
						yield return 0;
					}
					playCard.transform.SetParent(getCardPos.transform);	//獲得箇所に格納して出来上がり
					playCard.transform.position = getCardPos.transform.position + Vector3.right*haveCard*cardOffset;
				}
				else{
					Destroy(playCard);
				}
			}

			// The shown score adds the adjutant's pile only after the reveal, while Result counts
			// both piles in any case.
			int napoleonGetNum = 0;
			napoleonGetNum += characterData[napoleonNum].transform.FindChild("GetCard").childCount;
			if(isFound){   //ナポレオン戦績のために副官が見つかっていたら
				napoleonGetNum += characterData[adjutantNum].transform.FindChild("GetCard").childCount;
			}

			gameData.SetGoalNum(napoleonGetNum,napoleonGoalNum);	//場所に残される戦績を出力

			CardPositionReset();	//カードを移動させた後に移動しきれなかったカードの微調整

			PlayerHaveCardSet();	// 現在の所持カード数を表示

			turn = turn + 1;	//ターンを進める
		}

		StartCoroutine(Result());
		yield return 0;
	}

	/// <summary>
	/// If the current turn player's character is unlocked, locks the human hand and plays that
	/// character's cut-in; then the turn player keeps a normal face while every other seat shows
	/// BIG_SAD for one second before all faces reset.
	/// </summary>
	private IEnumerator TrumpAnim(){	//切り札が決まった際に切ったプレイヤーに表情をしてもらう
		Data data = new Data();

		if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[turnPlayer]]){
			foreach(Transform child in characterData[0].transform.FindChild("HaveCard")){	
				child.GetComponent<CardData>().SetState( CARDSTATE.NONE );	//触れないようにして終了
			}
			CutIn cutIn = GameObject.Find("Canvas/Panel/CutInBack").GetComponent<CutIn>();
			cutIn.SetCutIn("Image/Main/CutIn/" + data.CharacterImage((CHARACTER)characterID[turnPlayer]));
			yield return cutIn.StartCoroutine("Move");
		}

		GameObject feeling = GameObject.Find("Canvas/Panel/UI/Feeling");

		for(int i = 0;i < 5;i++){	
			int faceNum = FACE.NORMAL;
			if(turnPlayer != i){
				faceNum = FACE.BIG_SAD; 	
			}
			else{
				faceNum = FACE.NORMAL; 	
			}
			if(faceNum != FACE.NORMAL){
				feeling.transform.FindChild("Player" + (i+1).ToString()).GetComponent<Feeling>().StartCoroutine("FeelingAnim",faceNum);
			}
			characterData[i].SetFace(faceNum);
		}
		yield return new WaitForSeconds(1f);

		for(int i = 0;i < 5;i++){	//表情とに戻す
			characterData[i].SetFace(FACE.NORMAL);
		}				
	}

	/// <summary>
	/// Returns the winning seat: the highest GetPower value wins, with ties going to the lower seat
	/// index, after which local rules may override it. victoryText is set as a side effect for
	/// MainManager's notice.
	/// </summary>
	private int Judge(int[] suit, int[] rank, int[] cardRank, int turn){
		int topRank = 0;

		for(int i = 1;i < cardRank.Length;i++){
			if(cardRank[i] > cardRank[topRank]){  
				topRank = i;
			}
		}

		// A winning power of 27 or less gets the first label and higher gets the second; the
		// checks below replace the label for special cards, each later match overriding the
		// earlier one.
		if(cardRank[topRank] <= 27){	//台札だった時
			victoryText = "台札";
		}
		else{
			victoryText = "切り札";
		}

		// Suit 0 rank 1, the trump-suit jack and the backJack-suit jack each get their own label.
		if(suit[topRank] == 0 && rank[topRank] == 1){
			victoryText = "オールマイティ";
		}	

		if(suit[topRank] == trump && rank[topRank] == 11){
			victoryText = "正ジャック";
		}	

		if(suit[topRank] == backJack && rank[topRank] == 11){
			victoryText = "裏ジャック";
		}	

		// With the stagger rule on, a winning suit 0 rank 1 loses to the suit 3 rank 12 card when
		// both are played in the same trick.
		if(SingletonMonoBehaviour<DataManager>.Instance.isStagger && rank[topRank] == 1 && suit[topRank] == 0){	//よろめきが発動したら
			for(int i = 0;i < cardRank.Length;i++){	//ハートのKを探す
				if(suit[i] == 3 && rank[i] == 12){
					topRank = i;
					victoryText = "よろめき";
				}
			}
		}

		// With the same-two rule on, from the second trick on, a trick in which all five suits
		// match goes to the rank 2 card unless the current winner's power is 99 or more; e.g. five
		// hearts including the 2 go to the seat that played the 2.
		if(SingletonMonoBehaviour<DataManager>.Instance.isSameTwo && turn > 0){
			bool isSame = true;
			for(int i = 1;i < suit.Length;i++){
				if(suit[i] != suit[0]){
					isSame = false;
					break;
				}
			}
			if(isSame){	//全てのスートが同じだったら
				for(int i = 0;i < suit.Length;i++){	//２を探す
					if(rank[i] == 2 && cardRank[topRank] < 99){  //ただしいずれかのカードで台替えしまくっていたらDo以外断念
						topRank = i;
						victoryText = "セイムツー";
					}
				}
			}
		}

		return topRank;
	}

	/// <summary>
	/// Ends the game: deletes the save, totals the Napoleon side's won cards against the goal,
	/// shows the result screen and faces, plays a closing conversation, records stats unless the
	/// game is handicapped, and then offers an ending, the end buttons or a return to the menu.
	/// </summary>
	private IEnumerator Result(){
		int cardGetNum = 0;
		int[] haveCardNum = new int[5];
		bool isNapoleonVictory = false;

		GetComponent<GameSave>().DataDelete();

		Result result = GameObject.Find("Canvas/Panel/Result").GetComponent<Result>();

		for(int i = 0;i < 5; i++){	//全員の戦績をカウント	
			haveCardNum[i] = characterData[i].transform.FindChild("GetCard").childCount;
			// For a lone Napoleon adjutantNum equals napoleonNum, and the single loop still counts
			// that pile once.
			if(i == napoleonNum || i == adjutantNum){
				cardGetNum += haveCardNum[i];
			}
		}

		// E.g. a goal of 13 with Napoleon-side piles of 9 and 4 is a Napoleon win, while piles
		// totalling 12 are a loss.
		if(cardGetNum >= napoleonGoalNum){
			isNapoleonVictory = true;
		}

		bool[] isNapoleon = new bool[5];

		for(int i =0;i < isNapoleon.Length;i++){
			if(i == adjutantNum || i == napoleonNum){
				isNapoleon[i] = true;
			}
			else{
				isNapoleon[i] = false;
			}
		}

		result.SetCardNum(haveCardNum, isNapoleon);
		result.SetPlayerName(playerName ,isNapoleon);

		yield return result.StartCoroutine("Screen",isNapoleonVictory);

		GameObject feeling = GameObject.Find("Canvas/Panel/UI/Feeling");
		for(int i = 0;i < 5;i++){
			int faceNum;
			if(isNapoleonVictory){	//付く表情を変える
				if(i == napoleonNum || i == adjutantNum){
					faceNum = FACE.HAPPY;
				}
				else{
					faceNum = FACE.SAD;
				}
			}
			else{
				if(i == napoleonNum || i == adjutantNum){
					faceNum = FACE.SAD;
				}
				else{
					faceNum = FACE.HAPPY;
				}
			}
			characterData[i].SetFace(faceNum);
			feeling.transform.FindChild("Player" + (i+1).ToString()).GetComponent<Feeling>().StartCoroutine("FeelingAnim",faceNum);
		}
		yield return new WaitForSeconds(1f);


		int[] talkData = new int[3];
		int forceNum = 0;			
		if(isNapoleonVictory){	//勝てば伴侶キャラが何かしらを仕掛ける
			talkData[0] = characterID[napoleonNum];
			if(napoleonNum == adjutantNum){
				talkData[1] = -1;
				talkData[2] = 3;
			}
			else{
				talkData[1] = characterID[adjutantNum];
				talkData[2] = 2;
			}
		}
		else{
			// On a loss a random seat outside the Napoleon side speaks; draws repeat until they
			// land on such a seat whose character is unlocked.
			do{
				forceNum = Random.Range(0,5);
			}while(forceNum == napoleonNum || forceNum == adjutantNum || !SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[forceNum]]);
			talkData[0] = characterID[forceNum];
			talkData[1] = -1;
			talkData[2] = 4;
		}

		// Handicap games only set PlayerPrefs flags; SaveRecord runs for normal games only, with
		// the human's won-card count.
		if(isHandicap){
			PlayerPrefsX.SetBool("HandicapGame", true);	//ハンデ勝負をしたよ、な情報を保存

			if(napoleonNum == 0){
				PlayerPrefsX.SetBool("HandicapNapoleonGame", true);	//自分がナポレオンだったばあい以下の情報も　
			}
		}
		else{
			SaveRecord(isNapoleonVictory, haveCardNum[0]);
		}
		
		// && binds tighter than ||, so the talk plays on a win when both Napoleon and adjutant are
		// unlocked, or on a loss when the chosen seat is unlocked.
		if(isNapoleonVictory && SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[napoleonNum]] &&
		   SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[adjutantNum]] ||
		   !isNapoleonVictory && SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[forceNum]]){
			GameTalk talk = GameObject.Find("Canvas/Panel/Talk").GetComponent<GameTalk>();
			talk.SetCanTouch(false);	//終了時はタップ操作が効かなくなる
			talk.StartCoroutine("NapoleonTalk",talkData);
		}

		Data data = new Data();

		// An ending is offered when the human won as Napoleon, the adjutant character's edLock
		// flag is set and its talkED flag is clear; the story name is that character's image name
		// plus ED.
		if(isNapoleonVictory && napoleonNum == 0 && SingletonMonoBehaviour<DataManager>.Instance.edLock[characterID[adjutantNum]]&&
		   !SingletonMonoBehaviour<DataManager>.Instance.talkED[characterID[adjutantNum]]){	//自身が副官キャラで、
			SingletonMonoBehaviour<DataManager>.Instance.SetStoryName(data.CharacterImage((CHARACTER)characterID[adjutantNum]) + "ED");
			GameObject.Find("Canvas/Panel/UI/GameEnd/EDJump").SetActive(true);
		}
		else if(!isHandicap){
			GameObject.Find("Canvas/Panel/UI/GameEnd").GetComponent<GameEnd>().SetButton(true);
		}
		else{
			yield return new WaitForSeconds(1f);
			yield return StartCoroutine(Notice("ホームに戻ります。",false));
			SingletonMonoBehaviour<SceneJump>.Instance.LoadScene("Menu");
		}
		yield return 0;
	}

	public int GetNowSuit(){
		return nowSuit;	
	}

	/// <summary>
	/// Pairs suit 0 with 1 and 2 with 3; e.g. trump 2 makes suit 3's jack the backJack. Any other
	/// trump value leaves backJack as it was.
	/// </summary>
	private void SetBackJack(){	//切り札から裏ジャックを算出
		switch(trump){
		case 0:
			backJack = 1;
			break;
		case 1:
			backJack = 0;
			break;
		case 2:
			backJack = 3;
			break;
		case 3:
			backJack = 2;
			break;
		}
	}

	/// <summary>
	/// Shows text and waits for SetStop(false); black selects a half-transparent black backdrop,
	/// otherwise the backdrop is clear.
	/// </summary>
	private IEnumerator Notice(string st, bool black){
		notice.SetActive(true);
		isStop = true;
		notice.transform.FindChild("Text").GetComponent<Text>().text = st;
		if(black){
			notice.GetComponent<Image>().color = new Color(0,0,0,0.5f);	
		}
		else{
			notice.GetComponent<Image>().color = Color.clear;	
		}

		while(isStop){
			yield return 0;
		}
		notice.SetActive(false);
	}

	/// <summary>
	/// Passing false ends whichever of Notice, DoCardShuffle or StartRule is waiting.
	/// </summary>
	public void SetStop(bool b){	//お知らせを閉じる
		isStop = b;
	}

	public int GetBackJack(){
		return backJack;
	}

	/// <summary>
	/// Adds this game to the human's stats: local-rule use, won cards, games played, the role
	/// played and wins in that role, then saves and writes the daily counts to PlayerPrefs.
	/// </summary>
	private void SaveRecord(bool napoleonWin, int cardNum){	
		if(SingletonMonoBehaviour<DataManager>.Instance.isSameTwo){
			SingletonMonoBehaviour<DataManager>.Instance.AddLocalRuleCount(0);
		}
		if(SingletonMonoBehaviour<DataManager>.Instance.isJoker){
			SingletonMonoBehaviour<DataManager>.Instance.AddLocalRuleCount(1);
		}	
		SingletonMonoBehaviour<DataManager>.Instance.getCardCount += cardNum;	//１ゲームに獲得したカード枚数→データクラスに記録
		SingletonMonoBehaviour<DataManager>.Instance.playCount++;	//ゲーム数の戦績増

		//役職別数
		if(napoleonNum == 0){
			// A lone Napoleon counts toward both napoleonCount and lonelyCount; otherwise the
			// human was the adjutant or on the other side.
			SingletonMonoBehaviour<DataManager>.Instance.napoleonCount++;
			if(napoleonNum == adjutantNum){
				SingletonMonoBehaviour<DataManager>.Instance.lonelyCount++;
			}
		}
		else if(adjutantNum == 0){
			SingletonMonoBehaviour<DataManager>.Instance.adjutantCount++;
		}
		else{
			SingletonMonoBehaviour<DataManager>.Instance.forceCount++;
		}
		//役職別勝ち
		if(napoleonWin){
			// The human wins when on the winning side: as Napoleon or adjutant on a Napoleon win,
			// or as neither on a loss.
			if(napoleonNum == 0 || adjutantNum == 0){
				SingletonMonoBehaviour<DataManager>.Instance.winCount++;
				SingletonMonoBehaviour<DataManager>.Instance.dailyWinCount++;
			}

			if(napoleonNum == 0){
				SingletonMonoBehaviour<DataManager>.Instance.napoleonWinCount++;
				if(napoleonNum == adjutantNum){
					SingletonMonoBehaviour<DataManager>.Instance.lonelyWinCount++;
				}
			}
			else if(adjutantNum == 0){
				SingletonMonoBehaviour<DataManager>.Instance.adjutantWinCount++;
			}
		}
		else{
			if(napoleonNum != 0 && adjutantNum != 0){
				SingletonMonoBehaviour<DataManager>.Instance.winCount++;
				SingletonMonoBehaviour<DataManager>.Instance.dailyWinCount++;
				SingletonMonoBehaviour<DataManager>.Instance.forceWinCount++;
			}
		}

		SingletonMonoBehaviour<DataManager>.Instance.SaveRecordData();
			
		SingletonMonoBehaviour<DataManager>.Instance.dailyGameCount++;
		PlayerPrefsX.SetInt("DailyWinCount",SingletonMonoBehaviour<DataManager>.Instance.dailyWinCount);
		PlayerPrefsX.SetInt("DailyGameCount",SingletonMonoBehaviour<DataManager>.Instance.dailyGameCount);
	}

	public int[] GetCharacterID(){
		return characterID;
	}

	public int GetNapoleonGoalNum(){
		return napoleonGoalNum;
	}

	public void GetNapoleonSelect(out int nSuit ,out int nNum ,out int aSuit ,out int aRank){
		nSuit = trump;
		nNum = napoleonGoalNum;
		aSuit = adjutantData[0];
		aRank = adjutantData[1];
	}

	public int GetTurn(){
		return turn;
	}

	public bool GetFound(){
		return isFound;
	}

	private void PlayerHaveCardSet(){
		for(int i = 0;i < 5;i++){
			characterData[i].transform.FindChild("GetCardText").GetComponent<Text>().text = characterData[i].transform.FindChild("GetCard").childCount.ToString();
		}
	}

	/// <summary>
	/// Gives the Napoleon, and the adjutant once revealed, the -n frame sprite and every other seat
	/// the -r sprite; seat 0 uses the player frame and the others the CPU frame.
	/// </summary>
	public void PlayerFrameSet(){
		for(int i = 0;i < 5;i++){
			Image player;
			if(i == 0){
				player = GameObject.Find("Canvas/Panel/PlayerUI").GetComponent<Image>();
			}
			else{
				player = GameObject.Find("Canvas/Panel/EnemyFrame/Player" + (i+1)).GetComponent<Image>();
			}
			if(i == napoleonNum || (i == adjutantNum && isFound)){
				if(i == 0){
					player.sprite = Resources.Load<Sprite>("Image/Main/UI/playerwaku-n");
				}
				else{
					player.sprite = Resources.Load<Sprite>("Image/Main/UI/cpuwaku-n");
				}
			}
			else{
				if(i == 0){
					player.sprite = Resources.Load<Sprite>("Image/Main/UI/playerwaku-r");
				}
				else{
					player.sprite = Resources.Load<Sprite>("Image/Main/UI/cpuwaku-r");
				}
			}
		}
	}

	private IEnumerator LoadGame(){
		yield return 0;
		string st = GetComponent<FileRead>().DataRead("GameData.csv");
		Data data = new Data();
		int playerNum = 0;
		int line = 0;
		string[] saveData = st.Split('\n');	

		cardPos.GetComponent<Image>().enabled = false;
		GameObject.Find("Canvas/Panel/StartCutIn").SetActive(false);

		// In a hand line field 0 is skipped, field 1 is the seat's character ID and fields 2
		// onward are cards.
		for(line = 0;line < 5;line++){	//プレイヤー手札(自身)
			string[] haveData = saveData[line].Split(',');

			characterID[line] = int.Parse(haveData[1]);

			if(haveData.Length > 1){
				for(int i = 2;i < haveData.Length;i++){
					string[] cardData = haveData[i].Split('_');

					GameObject hand = characterData[playerNum].transform.FindChild("HaveCard").gameObject;	//どのプレイヤーが持ってるかで位置を定める
					GameObject newCard = Instantiate(card) as GameObject;
					newCard.transform.position = hand.transform.position;
					newCard.transform.SetParent(hand.transform);
					newCard.name = "Card";
					newCard.transform.localScale = handScale;

					// CPU cards are rebuilt face-down and invisible, as after dealing.
					if(hand.transform.parent.name != "Player1"){	
						newCard.GetComponent<CardData>().SetBack(true);
						newCard.GetComponent<Image>().color = Color.clear;	
					}

					newCard.GetComponent<CardData>().SetNum(int.Parse(cardData[0]) * 13 + int.Parse(cardData[1]) - 1);
				}
			}
			playerNum++;
		}
		// Lays out and sorts the human hand once all five hands exist.
		CardPositionReset();

		playerNum = 0;

		// Won piles start at field 1 and use the same spacing as MainManager.
		for(line = 5;line < 10;line++){	//ゲット済みカード	
			string[] getData = saveData[line].Split(',');
			if(getData.Length > 1){
				for(int i = 1;i < getData.Length;i++){	
					string[] cardData = getData[i].Split('_');
					GameObject getCardPos = characterData[playerNum].transform.FindChild("GetCard").gameObject;	//自分が獲得した場所
					int haveCard = getCardPos.transform.childCount;	//既に獲得しているかを判定	

					float cardOffset = 0.05f;	//自分以外は全て重ねて獲得する
					if(playerNum == 0){	//自分はどっちゃり取る必要がないから広げる
						cardOffset = 0.1f;
					}

					GameObject newCard = Instantiate(card) as GameObject;
					newCard.transform.position = getCardPos.transform.position + Vector3.right*haveCard*cardOffset;
					newCard.transform.SetParent(getCardPos.transform);
					newCard.name = "Card";
					newCard.transform.localScale = getScale;
					newCard.GetComponent<CardData>().SetNum(int.Parse(cardData[0]) * 13 + int.Parse(cardData[1]) - 1);
				}
			}
			playerNum++;
		}

		// Field i of the table line belongs to Player i; a rank of 0 marks an empty slot.
		line = 10;	//場のカード
		string[] fieldData = saveData[10].Split(',');
		if(fieldData.Length > 1){
			for(int i = 1;i < fieldData.Length;i++){	
				string[] cardData = fieldData[i].Split('_');
				if(int.Parse(cardData[1]) != 0){
					GameObject fieldCardPos = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (i));	//人別で場所格納
					GameObject newCard = Instantiate(card) as GameObject;
					newCard.transform.position = fieldCardPos.transform.position;
					newCard.transform.SetParent(fieldCardPos.transform);
					newCard.name = "Card";
					newCard.transform.localScale = fieldScale;
					newCard.GetComponent<CardData>().SetNum(int.Parse(cardData[0]) * 13 + int.Parse(cardData[1]) - 1);
				}
			}
		}

		line = 11;	//ナポレオン番号
		// Fields 1 and 2 are the Napoleon and adjutant seat indices.
		string[] napoleonData = saveData[11].Split(',');
		napoleonNum = int.Parse(napoleonData[1]);
		adjutantNum = int.Parse(napoleonData[2]);

		line = 12;	//ナポレオン選出カード
		string[] napoleonSelectData = saveData[12].Split(',');
		string[] napoleonSelectNum = napoleonSelectData[1].Split('_');
		trump = int.Parse(napoleonSelectNum[0]);
		napoleonGoalNum = int.Parse(napoleonSelectNum[1]);
		SetBackJack();

		string[] adjutantCard = napoleonSelectData[2].Split('_');
		adjutantData[0] = int.Parse(adjutantCard[0]);
		adjutantData[1] = int.Parse(adjutantCard[1]);

		string napoleonName;

		if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[napoleonNum]]){
			napoleonName = data.GetCharacterName((CHARACTER)characterID[napoleonNum]);
		}
		else{
			napoleonName = "？？？";
		}

		turnPlayer = napoleonNum;
		gameData.SetNapoleon(napoleonName, trump, napoleonGoalNum);
		gameData.SetAdjutant(adjutantData[0],adjutantData[1]);


		// Fields 1-3 hold turn, turnPlayer and isFound.
		line = 13;	//ターン情報
		string[] turnData = saveData[line].Split(',');
		turn = int.Parse(turnData[1]);
		turnPlayer = int.Parse(turnData[2]);
		isFound = bool.Parse(turnData[3]);	//副官を見つけたかどうか

		// The trick's leader is the filled seat whose previous seat round the table (Player5
		// before Player1) is empty; with all five cards down it is the saved turn player.
		int fieldCardNum = 0;
		int leader = turnPlayer;
		// E.g. cards only for seats 2 and 3: seat 2's previous seat, 1, is empty, so seat 2 is the
		// leader.
		for(int i = 0;i < 5;i++){
			if(GameObject.Find("Canvas/Panel/PlayerCard/Player" + (i+1) + "/Card")){
				fieldCardNum++;
				if(!GameObject.Find("Canvas/Panel/PlayerCard/Player" + ((i+4)%5+1) + "/Card")){
					leader = i;
				}
			}
		}
		// In that example, seat 1 holding as many cards as seat 2 means seat 1 had played as well,
		// so the trick was already complete.
		if(fieldCardNum > 0 && fieldCardNum < 5 &&
		   characterData[leader].transform.FindChild("HaveCard").childCount == characterData[(leader+4)%5].transform.FindChild("HaveCard").childCount){
			// Hands of one size: the trick was over and its cards were going to the winner, the
			// saved turn player. The rest of them are taken, and play goes on with the next trick.
			GameObject getCardPos = characterData[turnPlayer].transform.FindChild("GetCard").gameObject;
			for(int i = 0;i < 5;i++){
				GameObject playCard = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (i+1) + "/Card");
				if(!playCard){
					continue;
				}
				int rank = playCard.GetComponent<CardData>().GetRank();
				if(rank >= 10 || rank == 1){	//数字が10以上とエースを獲得
					playCard.transform.position = getCardPos.transform.position + Vector3.right*getCardPos.transform.childCount*(turnPlayer == 0 ? 0.1f : 0.05f);
					playCard.transform.SetParent(getCardPos.transform);
					playCard.transform.localScale = getScale;
				}
				else{
					Destroy(playCard);
				}
			}
			turn = turn + 1;	//ターンを進める
		}
		else if(fieldCardNum > 0){	//場札のある手番を再開する
			nowSuit = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (leader+1) + "/Card").GetComponent<CardData>().GetSuit();
			if(nowSuit == 4){	//ジョーカーの台札は切り札
				nowSuit = trump;
			}
			// E.g. leader seat 3 with two cards down resumes at seat 0. With all five down the
			// leader is the saved turnPlayer, play resumes there, and MainManager goes straight to
			// judging.
			turnPlayer = (leader + fieldCardNum) % 5;	//台札の人から出した枚数分進める
		}

		// Seat setup mirrors SetCharacter, except that seat 0's name label is not set here.
		for(int i = 0;i < characterData.Length;i++){	
			characterData[i].SetPlayerNum(characterID[i]);
			characterData[i].SetFace(FACE.NORMAL);

			if(!SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[i]]){	//ロックされていたらシルエットに	
				GameObject.Find("Canvas/Panel/Face/Player" + (i+1)).GetComponent<Image>().color = new Color(0.2f,0.2f,0.2f,1);
				playerName[i] = "？？？";
			}
			else{	//ロックされていなければ名前をゲット
				playerName[i] = data.GetCharacterName((CHARACTER)characterID[i]);
			}

			if(i != 0){
				characterData[i].SetName(playerName[i]);
			}

			if(napoleonNum == i){
				characterData[i].SetPosition(POSITION.NAPOLEON);
			}
			else if(adjutantNum == i && isFound){
				characterData[i].SetPosition(POSITION.ADJUTANT);
			}
			else{
				characterData[i].SetPosition(POSITION.OTHER);
			}
		}

		string adjutantName;
		// The adjutant's name stays hidden until the adjutant has been revealed.
		if(SingletonMonoBehaviour<DataManager>.Instance.characterLock[characterID[adjutantNum]] && isFound){
			adjutantName = data.GetCharacterName((CHARACTER)characterID[adjutantNum]);
		}
		else{
			adjutantName = "？？？";
		}

		gameData.SetAdjutantName(adjutantName);

		PlayerHaveCardSet();
		PlayerFrameSet();

		if(SingletonMonoBehaviour<DataManager>.Instance.localLock[0]||
		   SingletonMonoBehaviour<DataManager>.Instance.localLock[1]||
		   SingletonMonoBehaviour<DataManager>.Instance.localLock[2]){
			yield return StartCoroutine(StartRule());
		}
		// MainManager counts the cards already on the table, so a resumed trick continues. The
		// save is deleted once it has been loaded, and only a later pause writes it again.
		StartCoroutine("MainManager");
		GetComponent<GameSave>().DataDelete();
	}

	/// <summary>
	/// Writes the save when the app pauses, but only once MainManager has set isSave, so pauses
	/// during dealing and bidding save nothing.
	/// </summary>
	void OnApplicationPause(bool isPause){
		if(isPause && isSave){
			GetComponent<GameSave>().FileOutput();
		}
	}
}

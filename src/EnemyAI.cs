/*
 * Drives a computer seat's choices from the cards parented under this object: whether and what to
 * bid, which card to name as adjutant, which cards to discard, and which card to play each trick.
 * Each method reads every child's CardData and reports back either through GameManager setters or
 * by starting a coroutine on the chosen card. Start must run first, because SelectNapoleonCard,
 * TrashCard and CardSelect use the cached GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI:MonoBehaviour {
	private GameManager gameManager;
	/// <summary>
	/// Counts the bids Decide has made from this object; it is never reset in this class.
	/// </summary>
	private int decideCnt;

	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	/// <summary>
	/// Scores the hand and either bids (suit, maxCardNum) or answers with the pair 0, 0.
	/// </summary>
	public void Decide (out int suit,out int cardNum,int maxCardNum,bool playerPass) {
		int[] suitNum = new int[5];
		bool[] jNum = new bool[4];
		int num = 0;

		for(int i = 0;i < suitNum.Length;i++) {
			suitNum[i] = 0;
		}
		for(int i = 0;i < jNum.Length;i++) {
			jNum[i] = false;
		}

		foreach(Transform child in transform) {
			suitNum[child.GetComponent<CardData>().GetSuit()]++;
			// Holding the suit-0 ace is worth 4 points whatever suit is chosen.
			if(child.GetComponent<CardData>().GetSuit() == 0 && child.GetComponent<CardData>().GetRank() == 1) {
				num += 4;
			}
			if(child.GetComponent<CardData>().GetRank() == 11) {
				jNum[child.GetComponent<CardData>().GetSuit()] = true;
			}

		}
		int maxP = 0;
		int maxS = suitNum[0];
		// The comparison is strict, so on a tie the lowest suit index wins.
		for(int i = 1;i < suitNum.Length;i++) {
			if(suitNum[i] > maxS) {
				maxS = suitNum[i];
				maxP = i;
			}
		}

		num += suitNum[maxP];
		if(jNum[maxP]) {
			num += 3;
		}
		int reiSuit = 0;

		// Pairs suits 0 with 1 and 2 with 3. For suit 4, reiSuit stays 0.
		switch(maxP) {
		case 0:reiSuit = 1;break;
		case 1:reiSuit = 0;break;
		case 2:reiSuit = 3;break;
		case 3:reiSuit = 2;break;
		}

		if(jNum[reiSuit]) {
			num += 3;
		}

		// The seat bids when num is above maxCardNum - 7. With maxCardNum 13, six cards of suit 2
		// plus the jacks of suits 2 and 3 give num 6 + 3 + 3 = 12, and 6 < 12, so it bids suit 2
		// for 13.
		if(maxCardNum - 7 < num) {
			// After two bids, it only keeps raising while the player has passed.
			if(decideCnt >= 2 && playerPass == false) {
				suit = 0;
				cardNum = 0;
				return;
			}
			suit = maxP;
			cardNum = maxCardNum;
			decideCnt++;
			return;
		}
		suit = 0;
		cardNum = 0;
	}

	/// <summary>
	/// Names the adjutant card. With the handicap on it takes the strongest card in its own hand;
	/// otherwise it decides from the suit-0 ace and the two jacks.
	/// </summary>
	public void SelectNapoleonCard () {
		if(gameManager.GetIsHandicap()) {
			CardData maxData = transform.FindChild("Card").GetComponent<CardData>();
			foreach(Transform card in transform) {
				CardData data = card.GetComponent<CardData>();
				if(data.GetPower() > maxData.GetPower()) {
					maxData = card.GetComponent<CardData>();
				}
			}
			gameManager.SetAdjutant(maxData.GetSuit(),maxData.GetRank());
			return;
		}

		bool[] isNarikiri = new bool[3];
		for(int i = 0;i < 3;i++) {
			isNarikiri[i] = false;
		}
		// Because of the else-if chain, each card can set at most one flag.
		foreach(Transform child in transform) {
			if(child.GetComponent<CardData>().GetSuit() == 0 && child.GetComponent<CardData>().GetRank() == 1) {
				isNarikiri[0] = true;
			}else if(child.GetComponent<CardData>().GetSuit() == gameManager.GetTrump() && child.GetComponent<CardData>().GetRank() == 11) {
				isNarikiri[1] = true;
			}else if(child.GetComponent<CardData>().GetSuit() == gameManager.GetBackJack() && child.GetComponent<CardData>().GetRank() == 11) {
				isNarikiri[2] = true;
			}

		}
		// Holding the suit-0 ace, it names the first of trump jack, back jack and trump king that
		// it lacks. Without that ace, it names the suit-0 ace itself.
		if(isNarikiri[0]) {
			if(isNarikiri[1] && isNarikiri[2]) {
				gameManager.SetAdjutant(gameManager.GetTrump(),13);
			}else if(isNarikiri[1]) {
				gameManager.SetAdjutant(gameManager.GetBackJack(),11);
			}else {
				gameManager.SetAdjutant(gameManager.GetTrump(),11);
			}
		}else {
			gameManager.SetAdjutant(0,1);
		}
	}

	IEnumerator TrashCard () {
		int trashNum = 0;
		// The discard count is the card total minus 50, so a total of 53 discards 3.
		int cardNum = gameManager.GetCardMaxNum() - 50;
		foreach(Transform child in transform) {
			// The first pass keeps trumps and discards only ranks 2 to 9 of other suits. Each
			// discard waits for that card's Trash coroutine to finish.
			if(trashNum < cardNum) {
				if(child.GetComponent<CardData>().GetSuit() != gameManager.GetTrump() && child.GetComponent<CardData>().GetRank() < 10 && child.GetComponent<CardData>().GetRank() > 1) {
					yield return child.GetComponent<CardData>().StartCoroutine("Trash");
					trashNum++;
				}

			}else {
				break;
			}
		}
		// If the count is still short, the second pass also allows trumps of rank 2 to 9.
		if(trashNum < cardNum) {
			yield return 0;
			foreach(Transform child in transform) {
				if(trashNum < cardNum) {
					if(child.GetComponent<CardData>().GetRank() < 10 && child.GetComponent<CardData>().GetRank() > 1) {
						yield return child.GetComponent<CardData>().StartCoroutine("Trash");
						trashNum++;
					}
				}else {
					break;
				}
			}
		}
		gameManager.StartCoroutine("MainManager");
		gameManager.CardPositionReset();
		yield return 0;
	}

	/// <summary>
	/// Plays one card with state 1. When leading, it plays the weakest such card. When following,
	/// it plays according to whether the trick's current winner is on its side.
	/// </summary>
	public void CardSelect (bool first,int myNumber) {
		int power = 1000;
		int[] plCard = gameManager.GetPlayerGetCard();
		int max = 0;
		// max is the seat with the highest count in GetPlayerGetCard; on a tie the first seat
		// wins.
		for(int i = 1;i < 5;i++) {
			if(plCard[max] < plCard[i]) {
				max = i;
			}
		}
		//最も弱いカードを探索
		foreach(Transform child in transform) {
			if(child.GetComponent<CardData>().GetState() == 1 && power >= child.GetComponent<CardData>().GetPower()) {
				// These special cards are only held back while more than one card remains in hand.
				if(transform.childCount > 1) {
					if(child.GetComponent<CardData>().GetRank() == 2 && gameManager.GetTurn() == 0 && SingletonMonoBehaviour<DataManager>.Instance.isSameTwo) {
						continue;
					}
					if(child.GetComponent<CardData>().GetSuit() == 3 && child.GetComponent<CardData>().GetRank() == 12 && SingletonMonoBehaviour<DataManager>.Instance.isStagger) {
						continue;
					}
				}
				power = child.GetComponent<CardData>().GetPower();
			}
		}
		if(first) {
			foreach(Transform child in transform) {
				if(power == child.GetComponent<CardData>().GetPower()) {
					// A suit-4 card is not led unless this seat is the current top collector, or
					// it is the last card in hand.
					if(child.GetComponent<CardData>().GetSuit() == 4 && max != myNumber && transform.childCount > 1) {
						continue;
					}
					child.GetComponent<CardData>().StartCoroutine("PlayCard");
					return;
				}
			}
			// Fallback when no card matched power, including when power stayed at 1000.
			transform.FindChild("Card").GetComponent<CardData>().StartCoroutine("PlayCard");
			return;
		}
		bool isAlly = false;
		if(myNumber == gameManager.GetNapoleonNum() || myNumber == gameManager.GetAdjutantNum()) {
			isAlly = true;
		}
		
		CardData[] putCard = new CardData[5];
		//出されたカードを取得
		for(int i = 0;i < 5;i++) {
			if(GameObject.Find("Canvas/Panel/PlayerCard/Player" + (i + 1) + "/Card")) {
				putCard[i] = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (i + 1) + "/Card").GetComponent<CardData>();
			}else {
				putCard[i] = null;
			}
		}
		int getNum = 0;
		int maxPower = 0;
		int maxPutP = 0;
		int maxPutI = 0;
		bool isSS = false;
		bool hasTrump = false;
		// maxPutI stays 0 when no card is on the table, and on equal powers the earliest seat
		// wins.
		for(int i = 0;i < putCard.Length;i++) {
			CardData putData = putCard[i];
			if(putData != null) {
				//最も強いカードを探索
				if(maxPower < putData.GetPower()) {
					maxPower = putData.GetPower();
					maxPutI = i;
				}
				//今回の自分の得点の獲得予定を探索
				if(putData.GetRank() >= 10 || putData.GetRank() == 1) {
					getNum++;
				}
				//場のスートと同じカードの枚数を探索
				if(gameManager.GetNowSuit() == putData.GetSuit()) {
					maxPutP++;
				}
				if(putData.GetSuit() == 0 && putData.GetRank() == 1) {
					hasTrump = true;
				}
			}
		}
		// isSS is true when the current winner's side matches this seat's side: Napoleon and
		// adjutant on one side, all others on the other.
		if(maxPutI == gameManager.GetNapoleonNum() || maxPutI == gameManager.GetAdjutantNum()) {
			if(isAlly) {
				isSS = true;
			}
		}else if(isAlly == false) {
			isSS = true;
		}
		foreach(Transform child in transform) {
			if(child.GetComponent<CardData>().GetState() == 1) {
				if(isSS == false) {
					// Against the winner, it overtakes only when the table already holds a point
					// card. The suit-3 queen is kept back under the stagger rule until the suit-0
					// ace is out.
					if(getNum > 0 && child.GetComponent<CardData>().GetPower() > maxPower) {
						if(hasTrump == false && SingletonMonoBehaviour<DataManager>.Instance.isStagger == true && child.GetComponent<CardData>().GetSuit() == 3 && child.GetComponent<CardData>().GetRank() == 12 && transform.childCount > 1) {
							continue;
						}
						child.GetComponent<CardData>().StartCoroutine("PlayCard");
						return;
					}
					// A 2 is played only when the same-two rule is on, the four other seats followed
					// the led suit and no card of power 99 or more is out.
					if(SingletonMonoBehaviour<DataManager>.Instance.isSameTwo && maxPower < 99 && getNum > 0 && child.GetComponent<CardData>().GetRank() == 2 && gameManager.GetTurn() > 0 && maxPutP == putCard.Length - 1) {
						child.GetComponent<CardData>().StartCoroutine("PlayCard");
						return;
					}
					if(SingletonMonoBehaviour<DataManager>.Instance.isStagger == true && hasTrump == true && child.GetComponent<CardData>().GetSuit() == 3 && child.GetComponent<CardData>().GetRank() == 12) {
						child.GetComponent<CardData>().StartCoroutine("PlayCard");
						return;
					}
				}else {
					// When its own side is winning, it adds a point card, but only one below power
					// 98.
					if(child.GetComponent<CardData>().GetPower() < 98) {
						if(child.GetComponent<CardData>().GetRank() == 1 || child.GetComponent<CardData>().GetRank() >= 10) {
							child.GetComponent<CardData>().StartCoroutine("PlayCard");
							return;
						}
					}
				}
			}
		}
		//カードを出せていない場合の処理
		foreach(Transform child in transform) {
			if(child.GetComponent<CardData>().GetState() == 1) {
				child.GetComponent<CardData>().StartCoroutine("PlayCard");
				return;
			}
		}
	}
}

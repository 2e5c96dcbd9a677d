/*
 * Keeps the in-game information panel up to date: the trump suit, the Napoleon's name and goal,
 * the adjutant card and name, the rank chart, the tips and the option screen. Start caches the
 * child objects and hides the tips, trump and adjutant displays. Every setter depends on those
 * cached objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameData:MonoBehaviour {
	Sprite[] suitImage;
	Sprite[] whiteSuitImage;
	Image trumpImage;
	Image adjutant;
	Text napoleonName;
	int adjutantNum;
	Text adjutantName;
	Text goalNum;
	string adjutantText;
	GameObject rankData;
	GameObject tips;
	GameObject option;

	void Start () {
		tips = GameObject.Find("Canvas/Panel/UI/Tips");
		tips.SetActive(false);
		rankData = GameObject.Find("Canvas/Panel/UI/RankData");
		suitImage = Resources.LoadAll<Sprite>("Image/UI/suit");
		whiteSuitImage = Resources.LoadAll<Sprite>("Image/UI/suit_w");
		trumpImage = transform.FindChild("Trump").GetComponent<Image>();
		adjutant = transform.FindChild("AdjutantCard").GetComponent<Image>();
		goalNum = transform.FindChild("GoalNum").GetComponent<Text>();
		napoleonName = transform.FindChild("NapoleonName").GetComponent<Text>();
		adjutantName = transform.FindChild("AdjutantName").GetComponent<Text>();
		option = GameObject.Find("Canvas/Panel/UI/Option");

		trumpImage.gameObject.SetActive(false);
		adjutant.gameObject.SetActive(false);
	}

	public void SetNapoleon (string name,int suitNum,int card) {
		trumpImage.gameObject.SetActive(true);
		napoleonName.text = name;
		// Suit indexes select sprites from the white suit sheet, so suitNum must be within the
		// number of sprites loaded there.
		trumpImage.sprite = whiteSuitImage[suitNum];
		// The goal text starts at 0 cards taken; SetGoalNum later updates the count.
		goalNum.text = "0/" + card.ToString() + "枚";
	}

	public void SetGoalNum (int num,int goal) {
		goalNum.text = num.ToString() + "/" + goal.ToString() + "枚";
	}

	public void SetAdjutant (int num,int card) {
		adjutant.gameObject.SetActive(true);
		adjutant.sprite = whiteSuitImage[num];
		adjutantNum = card;
		// Ranks 1 and 11 to 13 show as letters; every other rank shows its number.
		switch(adjutantNum) {
		case 1:adjutantText = "A";break;
		case 11:adjutantText = "J";break;
		case 12:adjutantText = "Q";break;
		case 13:adjutantText = "K";break;
		default:adjutantText = adjutantNum.ToString();break;
		}
		adjutant.transform.FindChild("Text").GetComponent<Text>().text = adjutantText;
		
	}

	public void SetAdjutantName(string name) {
		adjutantName.text = name;
		// Once the adjutant's seat is known, the name replaces the card image.
		adjutant.gameObject.SetActive(false);
	}

	public void OnCardRank (bool b) {
		// The sprites are refreshed before the chart is shown, so it reflects the current trump.
		RankData();
		rankData.SetActive(b);
	}

	void RankData () {
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		int trumpSuit = gm.GetTrump();
		int backJackSuit = gm.GetBackJack();
		// A negative trump means none is set yet, so the chart shows suit 0 as trump and suit 1 as
		// back jack.
		if(gm.GetTrump() < 0) {
			trumpSuit = 0;
			backJackSuit = 1;
		}
		foreach(Transform child in rankData.transform) {
			if(child.name == "TrumpSuit") {
				child.GetComponent<Image>().sprite = suitImage[trumpSuit];
			}
			if(child.name == "BackJackSuit") {
				child.GetComponent<Image>().sprite = suitImage[backJackSuit];
			}
		}
	}

	public void OnTips (int n) {
		// Any n other than 0 to 2 shows the panel with its previous text.
		switch(n) {
		case 0:tips.transform.FindChild("Text").GetComponent<Text>().text = "ナポレオンに立候補する場合は\nマークとどれだけのカードを\n取るつもりかを選択し、\n「立候補」を押してください。";
			break;
		case 1:tips.transform.FindChild("Text").GetComponent<Text>().text = "副官は自分の持っていない\n強いカードを宣言しましょう。\n例えばスペードのAを持っている\n場合は正ジャックを、持っていない\n場合はオールマイティを選択と\nいった感じです。";
			break;
		case 2:tips.transform.FindChild("Text").GetComponent<Text>().text = "\u3000\u3000\u3000\u3000   ーナポレオンとはー\nナポレオン軍と連合軍に分かれ、絵札\n(10を含む)を集めるゲームです。\n";
			break;
		}
		tips.SetActive(true);
	}

	public void ExitTips () {
		tips.SetActive(false);
	}

	public void OnOption () {
		option.SetActive(true);
	}
}

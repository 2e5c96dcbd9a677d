/*
 * Runs the tutorial's talk panel by stepping through a story text file one line at a time. Start
 * caches the two character slots and their balloons, loads per-character face positions from a CSV
 * into imageData, and then loads the story chosen by DataManager's tutorialNum. TalkSet reads
 * story[nowLine]: it skips blank and label lines, treats "*:" lines as either a character setting
 * or a game command, and shows 「…」 lines in a balloon. Commands that hand play to the Tutorial
 * game manager may hide the panel and return early. TalkRead, TalkBack and LabelJump are the
 * public ways to continue the script.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialTalk : MonoBehaviour
{

	/// <summary>
	/// Slot 0 is the "Player" child and slot 1 is "Other"; nextPos picks the slot, and balloon and
	/// charaName use the same indices.
	/// </summary>
	private Image[] charaImage = new Image[2];
	private GameObject[] balloon = new GameObject[2];
	private Image[] charaName = new Image[2];

	private char[] updateText;
	/// <summary>
	/// One row per character ID, with the ID column dropped: [0] and [1] are the face's anchored x
	/// and y, and [2] is its width and height.
	/// </summary>
	private float[][] imageData;
	private string[] story;
	/// <summary>
	/// Index of the next story line to process; it starts at 0 and is only ever increased.
	/// </summary>
	private int nowLine;
	/// <summary>
	/// Side for the next dialogue, 0 for Left and 1 for Right; it keeps the value set by the last
	/// character line.
	/// </summary>
	private int nextPos = 0;
	private Color nextColor;

	private Tutorial gameManager;
	/// <summary>
	/// Set while TalkSet runs, so TalkRead ignores requests. Commands that return early leave it
	/// true.
	/// </summary>
	private bool isTalk = false;

	void Start()
	{
		gameManager = GameObject.Find("GameManager").GetComponent<Tutorial>();

		charaImage[0] = transform.FindChild("Player").GetComponent<Image>();
		charaImage[1] = transform.FindChild("Other").GetComponent<Image>();
		balloon[0] = transform.FindChild("PlayerBalloon").gameObject;
		balloon[1] = transform.FindChild("OtherBalloon").gameObject;

		for(int i=0; i<2; i++)
		{
			charaName[i] = balloon[i].transform.FindChild("Name").GetComponent<Image>();
			balloon[i].transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
			balloon[i].SetActive(false);
		}
		
		GetComponent<Image>().enabled = false;

		// Must run before the first story line, because character lines index imageData.
		ReadData();

		// For example, a tutorialNum of 2 loads Text/TalkPart/Tutorial2 and processes its first
		// line.
		SetStory("Tutorial" + SingletonMonoBehaviour<DataManager>.Instance.tutorialNum);
	}

	//トーク画面全体をオンオフ
	public void SetEnabled(bool b)
	{
		// Toggles only the direct children, so this object and its own Image are left unchanged.
		foreach(Transform c in this.transform)
		{
			c.gameObject.SetActive(b);
		}
	}

	void ReadData()
	{
		Data d = new Data();
		// Row i-1 is filled from CSV line i, so the CSV rows must follow character-ID order.
		imageData = new float[d.GetCharacterNum()][];
		
		//キャラのデータを1つのリストに格納された表を作成
		string data = GetComponent<FileRead>().ResourcesRead("Text/GamePart/GameTalkFacePos");
		
		//リストを1行づつ読み込む
		string[] list = data.Split('\n');
		
		//1行目はカラム名なので、２行目から項目切り出し
		for(int i = 1; i<list.Length; i++)
		{
			//カンマ区切りで表を切り出す
			string[] h = list[i].Split(',');
			float[] f = new float[h.Length - 1]; //ID以外の列の数だけ新しいリストを作成
			imageData[i-1] = new float[h.Length - 1];

			for(int j = 1; j<h.Length; j++)
			{
				f[j-1] = float.Parse(h[j]);
			}
			imageData[i-1] = f;
		}
	}

	//シーン名を引数にしてストーリーファイルを読み込む
	void SetStory(string name)
	{
		string file = GetComponent<FileRead>().ResourcesRead("Text/TalkPart/"+name);
		// Lines keep any '\r' from CRLF files; TalkSet treats a one-character line as blank and
		// drops the last character of dialogue lines.
		story = file.Split('\n');
		TalkSet(story[nowLine]);
	}

	//新規トーク送り
	public void TalkRead()
	{
		//送り中でなければ次のテキスト設定
		if(!isTalk)
		{
			TalkSet(story[nowLine]);
		}
	}

	//前の会話を繰り返し
	public void TalkBack()
	{
		// Unlike TalkRead, this runs even while isTalk is set, so it can continue after a command
		// that returned with isTalk still true.
		TalkSet(story[nowLine]);
	}

	//トーク送り
	void TalkSet(string st)
	{
		isTalk = true;
		
		//いったんオフにしとく
		for(int i=0; i<2; i++)
		{
			balloon[i].SetActive(false);
		}

		//カッコを複数行で使う場合のため
		st = st.Replace(")",",)");

		//改行の場合は次の行を読み込む
		if(st.Length == 1)
		{
			// A one-character line, such as a lone '\r', counts as blank and is skipped within the
			// same call.
			TalkSet(story[++nowLine]);
		}
		//特殊コマンドはコマンドを推して次の行を読み込む
		else if(st.StartsWith("*:"))
		{
			if(st.StartsWith("*:End"))
			{
				// nowLine is not advanced here, and execution falls through to clear isTalk.
				SingletonMonoBehaviour<SceneJump>.Instance.LoadScene("Talk");
			}
			else if(st.StartsWith("*:Start"))
			{
				// Hides the panel and steps past the command, so the script resumes on the
				// following line.
				gameManager.StartCoroutine("OpenTheGame");
				this.gameObject.SetActive(false);
				nowLine++;
				return;
			}
			else if(st.StartsWith("*:CardBack"))
			{
				// For each of players 2 to 5, only the first card under HaveCard is moved, to
				// sibling index 10, because the inner loop breaks after one child.
				for (int n=2; n<=5; n++)
				{
					Transform t = GameObject.Find("Canvas/Panel/CharacterData/Player"+n+"/HaveCard").transform;
					
					for (int i = 0; i < t.childCount; i++)
					{
						Transform child = t.GetChild(i);
						child.SetSiblingIndex(10);
						
						break;
					}
				}

				TalkSet(story[++nowLine]);
				return;
			}
			else if(st.StartsWith("*:AddOffset"))
			{
				gameManager.AddOffset();
				TalkSet(story[++nowLine]);
				return;
			}
			else if(st.StartsWith("*:Select") || st.StartsWith("*:Trick"))
			{
				gameManager.MainCoroutineStart();
				this.gameObject.SetActive(false);
				nowLine++;
				return;
			}
			else if(st.StartsWith("*:RoleDecide"))
			{
				// Drops the 13 characters of "*:RoleDecide(" and passes the first argument to the
				// coroutine.
				st = st.Substring(13);
				string[] list = st.Split(',');
				
				gameManager.StartCoroutine("RoleDecide",list[0]);		//ナポレオン依頼受付
				nowLine++;
				return;
			}
			else if(st.StartsWith("*:Adjutant"))
			{
				st = st.Substring(11);
				// This command and NapoleonCard leave the panel active, advance nowLine and return
				// with isTalk still true.
				gameManager.SetAdjutant(true);		//OKだった場合の副官カードセット
				
				nowLine++;
				return;
			}
			else if(st.StartsWith("*:NapoleonCard"))
			{
				gameManager.StartCoroutine("NapoleonCardSelect");		//ナポレオンカードセット
				nowLine++;
				return;
			}
			else if(st.StartsWith("*:TrashCard"))
			{
				gameManager.StartCoroutine("SelectPlayer");			//捨てるカードプレイヤー選択
				this.gameObject.SetActive(false);
				nowLine++;
				return;
			}
			else if(st.StartsWith("*:Goto"))
			{
				// Because ")" became ",)" above, "*:Goto(A)" leaves "A,)" after dropping the
				// 7-character prefix, and list[0] is "A".
				st = st.Substring(7);
				string[] list = st.Split(',');
				
				LabelJump(list[0],true);		//指定したラベルへジャンプ
				return;
			}
			else if(st.StartsWith("*:LightingCard"))
			{
				// The argument names a card as suit_rank, for example "Heart_12", which LightingOn
				// splits on '_'.
				st = st.Substring(15);
				string[] list = st.Split(',');
				
				LightingOn(list[0]);					//カードの点滅開始
				TalkSet(story[++nowLine]);
				return;
			}
			else if(st.StartsWith("*:LightingObj"))
			{
				st = st.Substring(14);
				string[] list = st.Split(',');
				
				LightingObj(list[0]);					//オブジェクトの点滅開始
				TalkSet(story[++nowLine]);
				return;
			}
			else if(st.StartsWith("*:LightingStop"))
			{
				LightingOff();
				TalkSet(story[++nowLine]);
				return;
			}
			else if(st.StartsWith("*:Stop"))
			{
				// Ends tutorial mode and returns without advancing nowLine.
				gameManager.SetisTutorial(false);
				gameManager.MainCoroutineStart();
				this.gameObject.SetActive(false);
				return;
			}
			else
			{
				// Any other command is a character setting: list[0] is the character, list[1] the
				// expression and list[2] the side.
				st = st.Substring(3);
				string[] list = st.Split(',');
				
				// A side other than Left or Right keeps the previous nextPos.
				if(list[2] == "Left")
				{
					nextPos = 0;
				}
				else if(list[2] == "Right")
				{
					nextPos = 1;
				}
				
				//キャラ適用
				Data d = new Data();
				charaImage[nextPos].GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Main/GameTalk/"+d.CharacterImage(d.GetCharacterID(list[0])));

				//表情設定
				int f = 0;
				// An unknown expression name falls back to 0; the index picks from all sprites
				// loaded for that character's face.
				switch(list[1])
				{
				case "Neutral":
					f = 0;
					break;
					
				case "Smile":
					f = 1;
					break;
					
				case "Angry":
					f = 2;
					break;
					
				case "Surprise":
					f = 3;
					break;
					
				case "Amaze":
					f = 4;
					break;
				}
				
				Sprite[] sp = Resources.LoadAll<Sprite>("Image/Talk/Character/Face/" + list[0]);
				GameObject face = charaImage[nextPos].transform.FindChild("Face").gameObject;
				face.GetComponent<Image>().sprite = sp[f];

				face.GetComponent<RectTransform>().sizeDelta = new Vector2(imageData[d.GetCharacterID(list[0])][2],imageData[d.GetCharacterID(list[0])][2]);
				face.GetComponent<RectTransform>().anchoredPosition = new Vector2(imageData[d.GetCharacterID(list[0])][0],imageData[d.GetCharacterID(list[0])][1]);

				//キャラ名前
				charaName[nextPos].transform.FindChild("Text").GetComponent<Text>().text = d.GetFullName(d.GetCharacterID(list[0]));
				charaName[nextPos].color = d.GetCharacterColor(d.GetCharacterID(list[0]));
				
				// Continues in the same call, so a character setting and the line after it are
				// shown together.
				TalkSet(story[++nowLine]);
			}
		}
		//ジャンプラベル行は読み飛ばす
		else if(st.StartsWith(":"))
		{
			TalkSet(story[++nowLine]);
		}
		else if(st.StartsWith("「"))
		{
			//余計な文字列を消去
			string work = st;
			// Drops the last character, for example turning "「Hi」\r" into "「Hi」".
			work = work.Remove(work.Length - 1);
			
			//複数行の場合には次回ループへ回して次行を読み込み結合する
			if(!work.EndsWith("」"))
			{
				// Only one continuation line is joined, and nowLine now points at it.
				st = story[++nowLine];
				st = st.Remove(st.Length - 1);
				work = work + "\n" + st;
			}
			
			// With the bracket removed here and the closing one on the next line, "「Hi」" is shown
			// as "Hi".
			work = work.Remove(0,1);				//一文字目を消去
			work = work.Remove(work.Length - 1);	//最終文字を消去

			story[nowLine] = work;

			balloon[nextPos].SetActive(true);
			balloon[nextPos].transform.FindChild("Text").GetComponent<Text>().text = story[nowLine];
			nowLine++;
			
			Debug.Log(work);
		}
		// Reached only by branches that do not return, including after their recursive calls.
		isTalk = false;
	}

	/// <summary>
	/// Scans forward from nowLine for the first line starting with ":" plus the label, so ":A1"
	/// also matches label "A". With isGoto set, the label line is processed, which moves on to the
	/// line after it. A missing label runs nowLine past the end of story.
	/// </summary>
	public void LabelJump(string st , bool isGoto)
	{
		//指定したラベルのところまで読み飛ばす
		while(true)
		{
			if(story[nowLine].StartsWith(":"+st))
			{
				if(isGoto)
				{
					TalkSet(story[nowLine]);
				}
				break;
			}
			nowLine++;
		}
	}

	private void LightingOn(string st)
	{
		// Suit names follow the TRUMP order, Spade 0 to Heart 3; an unknown name stays 0.
		string[] list = st.Split('_');
		int i = 0;
		switch(list[0])
		{
		case "Spade":
			i = 0;
			break;
			
		case "Club":
			i = 1;
			break;
			
		case "Dia":
			i = 2;
			break;
			
		case "Heart":
			i = 3;
			break;
		}

		// Searches Player1's hand first and then each player's played card; only the first match
		// flashes.
		Transform t = GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform;
		
		for (int n=0; n < t.childCount; n++)
		{
			//すでにあるカード
			Transform child = t.GetChild(n);

			if(child.GetComponent<CardData>().GetSuit() == i && child.GetComponent<CardData>().GetRank() == int.Parse(list[1]))
			{
				//カードを点滅
				child.GetComponent<CardData>().StartCoroutine("Flashing");
				return;
			}
		}
		
		for(int n=1; n<=5; n++)
		{
			if(GameObject.Find("Canvas/Panel/PlayerCard/Player" + n + "/Card"))
			{
				CardData d = GameObject.Find("Canvas/Panel/PlayerCard/Player" + n + "/Card").GetComponent<CardData>();
				
				if(d.GetComponent<CardData>().GetSuit() == i && d.GetComponent<CardData>().GetRank() == int.Parse(list[1]))
				{
					d.StartCoroutine("Flashing");
					return;
				}
			}
		}
	}

	/// <summary>
	/// Only GetCard and CardRank are handled; any other name does nothing.
	/// </summary>
	private void LightingObj(string st)
	{
		//*:LightingObj:st
		switch(st)
		{
		case "GetCard":			//取るカードの表示
			GameObject.Find("Canvas/Panel/CharacterData/Player1/GetCardFlashing").GetComponent<Flashing>().StartCoroutine("FlashImage");
			break;
			
		case "CardRank":			//強さが表示されているやつ
			GameObject.Find("Canvas/Panel/PlayerUI/CardRankFlashing").GetComponent<Flashing>().StartCoroutine("FlashImage");
			break;
		}
	}

	/// <summary>
	/// Stops every flash LightingOn or LightingObj can start: all cards in Player1's hand, any
	/// played cards, and both highlight objects.
	/// </summary>
	private void LightingOff()
	{
		Transform t = GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform;
		
		for (int n=0; n < t.childCount; n++)
		{
			//すでにあるカード
			Transform child = t.GetChild(n);
			
			child.GetComponent<CardData>().FlashStop();
		}

		for(int n=1; n<=5; n++)
		{
			if(GameObject.Find("Canvas/Panel/PlayerCard/Player" + n + "/Card"))
			{
				CardData d = GameObject.Find("Canvas/Panel/PlayerCard/Player" + n + "/Card").GetComponent<CardData>();
				d.GetComponent<CardData>().FlashStop();
			}
		}
		
		GameObject.Find("Canvas/Panel/CharacterData/Player1/GetCardFlashing").GetComponent<Flashing>().FlashStop();
		GameObject.Find("Canvas/Panel/PlayerUI/CardRankFlashing").GetComponent<Flashing>().FlashStop();
	}
}

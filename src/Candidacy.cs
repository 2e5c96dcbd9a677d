using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's bid dialog (UI/Candidacy): a suit and a number from the lowest bid up to 20, then
/// 立候補 or pass. Either closes the dialog the game manager is waiting on.
/// </summary>
public class Candidacy : MonoBehaviour
{
	const int maxNum = 20;
	static readonly string[] suitName = new string[] { "スペード", "クラブ", "ダイヤ", "ハート" };

	int minNum = 12;
	int num = 12;
	int suit;

	public void SetMinNum(int n)
	{
		minNum = n;
		num = n;
		Show();
	}

	//このスートしか選べないようにする
	public void SetSuitButton(int s)
	{
		suit = s;
		for (int i = 0; i < suitName.Length; i++)
		{
			transform.FindChild("Suit" + i).GetComponent<Button>().interactable = i == s;
		}
		Show();
	}

	public void OnSuit(int s)
	{
		suit = s;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(2);
		Show();
	}

	public void OnUp()
	{
		if (num < maxNum)
		{
			num++;
		}
		Show();
	}

	public void OnDown()
	{
		if (num > minNum)
		{
			num--;
		}
		Show();
	}

	public void OnCandidacy()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0);
		Close(suit, num);
	}

	public void OnPass()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(1);
		Close(0, 0);
	}

	void Close(int s, int n)
	{
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		gameManager.SetSelectCardData(s, n);
		gameManager.SetDialogue(false);
	}

	void Show()
	{
		transform.FindChild("Num").GetComponent<Text>().text = suitName[suit] + " " + num + "枚";
	}
}

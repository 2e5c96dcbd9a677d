using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The napoleon's dialog (UI/Adjutant) for naming the adjutant card: a suit and a rank, then
/// decide. It closes the dialog the game manager waits on and hides itself.
/// </summary>
public class Adjutant : MonoBehaviour
{
	static readonly string[] suitName = new string[] { "スペード", "クラブ", "ダイヤ", "ハート" };

	int suit;
	int rank = 1;

	public void OnSuit(int s)
	{
		suit = s;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(2);
		Show();
	}

	public void OnRank(int r)
	{
		rank = r;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(2);
		Show();
	}

	public void OnDecide()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0);
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		gameManager.SetAdjutant(suit, rank);
		gameManager.SetDialogue(false);
		gameObject.SetActive(false);
	}

	void Show()
	{
		string r = rank.ToString();
		switch (rank)
		{
		case 1: r = "A"; break;
		case 11: r = "J"; break;
		case 12: r = "Q"; break;
		case 13: r = "K"; break;
		}
		transform.FindChild("Card").GetComponent<Text>().text = suitName[suit] + "の" + r;
	}
}

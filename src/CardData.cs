using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// カードの状態。Tutorial は数値で渡す。
/// </summary>
public static class CARDSTATE
{
	public const int NONE = 0;
	public const int SELECT = 1;
}

/// <summary>
/// One card: suit 0-3 (Spade, Club, Dia, Heart; 4 the Joker) and rank 1-13. A tap acts only in
/// state SELECT: during trick play it plays the card, before that (the discard) it toggles the
/// selection.
/// </summary>
public class CardData : MonoBehaviour
{
	// 0-51 は suit*13 + rank-1、52 はジョーカー、53 は裏面
	static Sprite[] cardSprite;
	const int backCell = 53;
	const float selectUp = 0.3f;
	const float cardSpeed = 0.07f;

	int suit;
	int rank;
	int state;
	bool isBack;
	bool isSelect;
	bool isDim;
	bool isFlash;

	Image image;

	void Awake()
	{
		image = GetComponent<Image>();
		if (cardSprite == null)
		{
			cardSprite = Resources.LoadAll<Sprite>("Image/Card/card");
		}
	}

	/// <summary>
	/// n is suit*13 + rank-1, so 52 is the Joker (suit 4, rank 1).
	/// </summary>
	public void SetNum(int n)
	{
		SetData(n / 13, n % 13 + 1);
	}

	public void SetData(int s, int r)
	{
		suit = s;
		rank = r;
		SetSprite();
	}

	public void SetBack(bool b)
	{
		isBack = b;
		SetSprite();
	}

	void SetSprite()
	{
		if (image == null || cardSprite == null || cardSprite.Length <= backCell)
		{
			return;
		}
		image.sprite = isBack ? cardSprite[backCell] : cardSprite[suit * 13 + rank - 1];
	}

	public int GetSuit()
	{
		return suit;
	}

	public int GetRank()
	{
		return rank;
	}

	public int GetState()
	{
		return state;
	}

	public void SetState(int s)
	{
		state = s;
		if (s == CARDSTATE.SELECT && isDim)
		{
			isDim = false;
			image.color = Color.white;
		}
	}

	public bool GetSelect()
	{
		return isSelect;
	}

	public void NotSelect()
	{
		if (isSelect)
		{
			isSelect = false;
			transform.localPosition += Vector3.down * selectUp;
		}
	}

	//今は出せないカード
	public void NotSuit()
	{
		state = CARDSTATE.NONE;
		isDim = true;
		image.color = new Color(0.5f, 0.5f, 0.5f, 1);
	}

	/// <summary>
	/// Spade A 100, trump J 99, back J 98, trump suit 26+v, led suit 13+v, other suits v, Joker 0;
	/// v is 14 for an ace, else the rank.
	/// </summary>
	public int GetPower()
	{
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		if (suit == 4)
		{
			return 0;
		}
		if (suit == 0 && rank == 1)
		{
			return 100;
		}
		if (rank == 11 && suit == gameManager.GetTrump())
		{
			return 99;
		}
		if (rank == 11 && suit == gameManager.GetBackJack())
		{
			return 98;
		}
		int v = rank == 1 ? 14 : rank;
		if (suit == gameManager.GetTrump())
		{
			return 26 + v;
		}
		if (suit == gameManager.GetNowSuit())
		{
			return 13 + v;
		}
		return v;
	}

	public void OnClick()
	{
		if (state != CARDSTATE.SELECT)
		{
			return;
		}
		if (GameObject.Find("GameManager").GetComponent<GameManager>().GetState() == 1)
		{
			// 一枚出したら手札はもう触れない
			foreach (Transform child in transform.parent)
			{
				child.GetComponent<CardData>().state = CARDSTATE.NONE;
			}
			StartCoroutine("PlayCard");
		}
		else
		{
			isSelect = !isSelect;
			transform.localPosition += (isSelect ? Vector3.up : Vector3.down) * selectUp;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(4);
		}
	}

	/// <summary>
	/// Moves the card to its owner's place on the table and leaves it there named Card. A trump laid
	/// on a trick led in another suit waits for the game manager's TrumpAnim first.
	/// </summary>
	IEnumerator PlayCard()
	{
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		Transform place = GameObject.Find("Canvas/Panel/PlayerCard/" + transform.parent.parent.name).transform;
		bool isLead = true;
		for (int i = 1; i <= 5; i++)
		{
			if (GameObject.Find("Canvas/Panel/PlayerCard/Player" + i + "/Card"))
			{
				isLead = false;
			}
		}
		state = CARDSTATE.NONE;
		isDim = false;
		SetBack(false);
		image.color = Color.white;
		transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(5);

		while (Vector3.Distance(transform.position, place.position) > 0.3f)
		{
			transform.position += (place.position - transform.position) / cardSpeed * Time.deltaTime;
			yield return 0;
		}

		if (!isLead && suit == gameManager.GetTrump() && gameManager.GetNowSuit() != gameManager.GetTrump())
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(7);
			yield return gameManager.StartCoroutine("TrumpAnim");
		}

		transform.SetParent(place);
		transform.position = place.position;
		name = "Card";
	}

	/// <summary>
	/// The discard: the card goes back to the deck's place and is destroyed.
	/// </summary>
	IEnumerator Trash()
	{
		Vector3 endPos = GameObject.Find("Canvas/Panel/CardPos").transform.position;
		state = CARDSTATE.NONE;
		SetBack(true);
		while (Vector3.Distance(transform.position, endPos) > 0.3f)
		{
			transform.position += (endPos - transform.position) / cardSpeed * Time.deltaTime;
			yield return 0;
		}
		Destroy(gameObject);
	}

	IEnumerator Flashing()
	{
		isFlash = true;
		while (isFlash)
		{
			image.color = new Color(1, 1, 0.4f, 1);
			yield return new WaitForSeconds(0.3f);
			image.color = Color.white;
			yield return new WaitForSeconds(0.3f);
		}
	}

	public void FlashStop()
	{
		isFlash = false;
	}
}

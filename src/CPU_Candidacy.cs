using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A computer player's bid (CPU_Candidacy/PlayerN): パス, or the number and the suit.
/// </summary>
public class CPU_Candidacy : MonoBehaviour
{
	public void SetData(int suit, int num)
	{
		Image suitImage = transform.FindChild("Suit").GetComponent<Image>();
		if (num == 0)
		{
			transform.FindChild("Text").GetComponent<Text>().text = "パス";
			suitImage.enabled = false;
		}
		else
		{
			transform.FindChild("Text").GetComponent<Text>().text = num + "枚";
			suitImage.sprite = Resources.LoadAll<Sprite>("Image/UI/suit")[suit];
			suitImage.enabled = true;
		}
	}
}

/*
 * Popup listing the cards a player has captured. OpenGetCard works only when the GameManager state
 * is 1. It copies the suit and rank of the player's GetCard children into its own CardObj slots,
 * and leaves unused slots cleared. The title shows the character's name, or "???" while
 * characterLock is false.
 */
using UnityEngine;
using UnityEngine.UI;
public class GetCard : MonoBehaviour {
	Text playerName;
	void Start () {
		playerName = transform.FindChild ("PlayerName").GetComponent<Text> ();
		ClearCard ();
		gameObject.SetActive (false);
	}
	public void OpenGetCard(int num){
		if (GameObject.Find ("GameManager").GetComponent<GameManager> ().GetState () == 1) {
			gameObject.SetActive (true);
			GameObject pObj = GameObject.Find ("Canvas/Panel/CharacterData/Player" + (num + 1) + "/GetCard");
			int obj = pObj.transform.childCount;
			int[] s = new int[obj];
			int[] r = new int[obj];
			int i = 0;
			foreach (Transform t in pObj.transform) {
				s [i] = t.GetComponent<CardData> ().GetSuit ();
				r [i] = t.GetComponent<CardData> ().GetRank ();
				i++;
			}
			// Clears all slots first, so cards from a previous player do not show.
			ClearCard ();
			i = 0;
			foreach (Transform t in transform.FindChild("CardObj").transform) {
				// Stops at the captured count, so slots past it stay clear.
				if (obj <= i)
					break;
				// The card number is suit*13 + rank - 1, so suit 2, rank 1 gives 26.
				t.GetComponent<CardData> ().SetNum (s [i] * 13 + r [i] - 1);
				t.GetComponent<Image> ().color = Color.white;
				i++;
			}
			Data data = new Data ();
			int[] id = GameObject.Find ("GameManager").GetComponent<GameManager> ().GetCharacterID ();
			string name;
			if (SingletonMonoBehaviour<DataManager>.Instance.characterLock [id [num]]) {
				name = data.GetCharacterName (id [num]);
			} else {
				name = "???";
			}
			playerName.text =name+"の獲得絵札";
		}


	}

	public void CloseGetCard(){
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Hides each slot by making its image colour clear instead of deactivating it.
	/// </summary>
	void ClearCard(){
		foreach (Transform t in transform.FindChild("CardObj").transform) {
			t.GetComponent<Image> ().color = Color.clear;
		}
	}
}

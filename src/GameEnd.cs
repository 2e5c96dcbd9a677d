/*
 * Runs the end-of-game menu: replay, home, a panel shown when plays run out, and item buying.
 * Playing again needs a positive vitality count, a recovery item, or a reward movie. Start caches
 * the child panels, then hides every child, so each panel appears only through its setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEnd:MonoBehaviour {
	GameObject vitalityLost;
	GameObject gamePlay;
	GameObject home;
	GameObject buyItem;

	void Start () {
		gamePlay = transform.FindChild("GamePlay").gameObject;
		home = transform.FindChild("Home").gameObject;
		vitalityLost = transform.FindChild("VitalityLost").gameObject;
		buyItem = transform.FindChild("BuyItem").gameObject;
		foreach(Transform child in transform) {
			child.gameObject.SetActive(false);
		}
	}

	public void SetGamePlay (bool b) {
		gamePlay.SetActive(b);
	}

	public void SetHome (bool b) {
		if(b) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0);
		}
		home.SetActive(b);
	}

	public void SetBuyItem (bool b) {
		buyItem.SetActive(b);
	}

	public void OnPlay () {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0);
		// With vitality left it only shows the confirmation panel; GamePlay spends the vitality.
		if(SingletonMonoBehaviour<DataManager>.Instance.GetVitality() > 0) {
			SetGamePlay(true);
		}else {
			SetVitalityLost(true);
		}
	}

	public void GamePlay () {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(0);
		// Uses one play and records the current opponent before loading the Main scene.
		SingletonMonoBehaviour<DataManager>.Instance.SubVitality();
		//前の対戦相手を記録
		SingletonMonoBehaviour<DataManager>.Instance.oldCharaID = GameObject.Find("GameManager").GetComponent<GameManager>().GetCharacterID();
		SingletonMonoBehaviour<SceneJump>.Instance.LoadScene("Main");
	}

	public void SetVitalityLost (bool b) {
		vitalityLost.SetActive(b);
		if(b) {
			vitalityLost.transform.FindChild("PlayNum").GetComponent<Text>().text = "現在のプレイ数" + SingletonMonoBehaviour<DataManager>.Instance.GetVitality() + "/3";
			vitalityLost.transform.FindChild("Item/Text").GetComponent<Text>().text = "×" + SingletonMonoBehaviour<DataManager>.Instance.GetCureItemNum().ToString();
			vitalityLost.transform.FindChild("VideoPlayNum").GetComponent<Text>().text = SingletonMonoBehaviour<DataManager>.Instance.GetMovieCount() + "/" + SingletonMonoBehaviour<DataManager>.Instance.GetMaxMovieCount();
			Sprite[] movieImage = Resources.LoadAll<Sprite>("Image/Movie");
			Data data = new Data();

			if(SingletonMonoBehaviour<DataManager>.Instance.GetMovieCount() > 0) {
				// With movies left, a random sprite is picked from the first GetCharacterNum
				// entries; the integer Range excludes its upper bound.
				vitalityLost.transform.FindChild("Video").GetComponent<Image>().sprite = movieImage[Random.Range(0,data.GetCharacterNum())];
				vitalityLost.transform.FindChild("VideoPlayNum").gameObject.SetActive(true);
				vitalityLost.transform.FindChild("VideoPlayNum0").gameObject.SetActive(false);
			}else {
				// With no movies left, the sprite at index GetCharacterNum is shown, along with
				// the zero-count text.
				vitalityLost.transform.FindChild("Video").GetComponent<Image>().sprite = movieImage[data.GetCharacterNum()];
				vitalityLost.transform.FindChild("VideoPlayNum").gameObject.SetActive(false);
				vitalityLost.transform.FindChild("VideoPlayNum0").GetComponent<Text>().text = SingletonMonoBehaviour<DataManager>.Instance.GetMovieCount() + "/" + SingletonMonoBehaviour<DataManager>.Instance.GetMaxMovieCount();
				vitalityLost.transform.FindChild("VideoPlayNum0").gameObject.SetActive(true);
			}
		}
	}

	public void PlayMovie () {
		if(SingletonMonoBehaviour<DataManager>.Instance.GetMovieCount() > 0) {
			SetVitalityLost(false);
			// The panel is hidden first, then the reward movie is started through the scene's
			// movie-reward callback component.
			GameObject.Find("AdfurikunMovieRewardUtility").GetComponent<AdfurikunCallBack>().PlayMovie();
		}
	}

	public void ItemUsePlay () {
		if(SingletonMonoBehaviour<DataManager>.Instance.GetCureItemNum() > 0) {
			// One item is spent, and then GamePlay also subtracts one vitality before loading the
			// scene.
			SingletonMonoBehaviour<DataManager>.Instance.ItemUse();
			GamePlay();
		}else {
			SetBuyItem(true);
		}
	}

	public void SetButton (bool b) {
		transform.FindChild("Button").gameObject.SetActive(b);
	}
}

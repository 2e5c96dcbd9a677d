/*
 * Shows the player's saved statistics on a record screen. Start plays background track 1, finds
 * eleven Text labels by fixed scene paths, and fills each from a counter on the DataManager
 * singleton with a count suffix. A PlayerPrefsX flag makes an explanatory notice appear only on
 * the first visit. The labels are filled once and are not refreshed while the screen stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Record : MonoBehaviour
{

    /// <summary>
    /// Each label is found in Start by its full path from the scene root; if a path is missing,
    /// GameObject.Find returns null and the chained GetComponent call throws.
    /// </summary>
    Text playCount;
    Text winCount;
    Text napoleonCount;
    Text napoleonWinCount;
    Text adjutantCount;
    Text adjutantWinCount;
    Text lonelyCount;
    Text lonelyWinCount;
    Text forceCount;
    Text forceWinCount;
    Text getCardCount;

    void Start()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(1);
        playCount = GameObject.Find("Canvas/Panel/Play/PlayCount/Text").GetComponent<Text>();
        winCount = GameObject.Find("Canvas/Panel/Play/WinCount/Text").GetComponent<Text>();
        napoleonCount = GameObject.Find("Canvas/Panel/Napoleon/NapoleonCount/Text").GetComponent<Text>();
        napoleonWinCount = GameObject.Find("Canvas/Panel/Napoleon/NapoleonWinCount/Text").GetComponent<Text>();
        adjutantCount = GameObject.Find("Canvas/Panel/Adjutant/AdjutantCount/Text").GetComponent<Text>();
        adjutantWinCount = GameObject.Find("Canvas/Panel/Adjutant/AdjutantWinCount/Text").GetComponent<Text>();
        lonelyCount = GameObject.Find("Canvas/Panel/Lonely/LonelyNapoleonCount/Text").GetComponent<Text>();
        lonelyWinCount = GameObject.Find("Canvas/Panel/Lonely/LonelyNapoleonWinCount/Text").GetComponent<Text>();
        forceCount = GameObject.Find("Canvas/Panel/Force/ForceCount/Text").GetComponent<Text>();
        forceWinCount = GameObject.Find("Canvas/Panel/Force/ForceWinCount/Text").GetComponent<Text>();
        getCardCount = GameObject.Find("Canvas/Panel/GetCard/GetCardCount/Text").GetComponent<Text>();
        // SetText must run after every lookup above, because it writes to each of these fields.
        SetText();
        // The false default means a device that has never stored the key counts as a first visit
        // and gets the notice.
        bool firstMove = PlayerPrefsX.GetBool("FirstRecordPage", false);
		if(!firstMove){
			SingletonMonoBehaviour<DataManager>.Instance.InstantiateNotice("ここでは戦績を確認できます。");
		}
		// The flag is set after the check, so the notice appears on the first visit and is skipped
		// on every later one.
		PlayerPrefsX.SetBool("FirstRecordPage", true);
    }

    /// <summary>
    /// Start is its only caller here, so the labels show the counter values as they were when the
    /// screen opened.
    /// </summary>
    void SetText()
    {
        playCount.text = SingletonMonoBehaviour<DataManager>.Instance.playCount.ToString()+"回";
        winCount.text = SingletonMonoBehaviour<DataManager>.Instance.winCount.ToString()+"回";
        napoleonCount.text = SingletonMonoBehaviour<DataManager>.Instance.napoleonCount.ToString()+"回";
        napoleonWinCount.text = SingletonMonoBehaviour<DataManager>.Instance.napoleonWinCount.ToString()+"回";
        adjutantCount.text = SingletonMonoBehaviour<DataManager>.Instance.adjutantCount.ToString()+"回";
        adjutantWinCount.text = SingletonMonoBehaviour<DataManager>.Instance.adjutantWinCount.ToString()+"回";
        lonelyCount.text = SingletonMonoBehaviour<DataManager>.Instance.lonelyCount.ToString()+"回";
        lonelyWinCount.text = SingletonMonoBehaviour<DataManager>.Instance.lonelyWinCount.ToString()+"回";
        forceCount.text = SingletonMonoBehaviour<DataManager>.Instance.forceCount.ToString()+"回";
        forceWinCount.text = SingletonMonoBehaviour<DataManager>.Instance.forceWinCount.ToString()+"回";
        // The card total gets a different counter suffix from the other ten values, which are all
        // counts of games.
        getCardCount.text = SingletonMonoBehaviour<DataManager>.Instance.getCardCount.ToString()+"枚";
        
    }
}

/*
 * Sets the three OnOff labels on the rule board to "ON" or "OFF" from the DataManager flags, then
 * deactivates its own object, so the board starts hidden with its labels already filled in. The
 * labels are written only once and do not follow later flag changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartRule : MonoBehaviour {

    private Text sameTwo;
    private Text joker;
    private Text stagger;

	void Start()
    {
        sameTwo = transform.FindChild("BlackBoard/SameTwo/OnOff").GetComponent<Text>();
        joker = transform.FindChild("BlackBoard/Joker/OnOff").GetComponent<Text>();
        stagger = transform.FindChild("BlackBoard/Stagger/OnOff").GetComponent<Text>();
        sameTwo.text = OnOffSet(SingletonMonoBehaviour<DataManager>.Instance.isSameTwo);
        joker.text = OnOffSet(SingletonMonoBehaviour<DataManager>.Instance.isJoker);
        stagger.text = OnOffSet(SingletonMonoBehaviour<DataManager>.Instance.isStagger);
        gameObject.SetActive(false);
    }

    private string OnOffSet (bool b)
    {
        string str = string.Empty;
        if (b)
        {
            str = "ON";
        }
        else
        {
            str = "OFF";
        }
        return str;
    }
}

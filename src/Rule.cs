/*
 * Runs the rule settings screen. Start plays the BGM, finds the three rule rows and the tips
 * panel, places each row's mark to match the DataManager flags, shows a notice on the first visit
 * and shows a banner ad. Each Set method flips its rule only when the matching localLock entry is
 * true, saves the rule with PlayerPrefsX and moves the mark. OnTips fills in the tips text and
 * scales the frame open, and OnTipsBack scales it shut and hides the panel. Start must run before
 * any handler, because the handlers use the objects it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Rule : MonoBehaviour
{
    private GameObject sameTwo;
    private GameObject joker;
    private GameObject stagger;
    private GameObject tips;

    private AdfurikunUtility adfurikunUtility;
    /// <summary>
    /// X offsets for the mark, measured from the OnOff label: index 0 is used when the rule is on
    /// and index 1 when it is off.
    /// </summary>
    public float[] markX = new float[] { -112, 100 };
    public float markY = 10;
    /// <summary>
    /// Change in scale per second for the tips frame; at 5, opening or closing takes about 0.2
    /// seconds.
    /// </summary>
    private float noticeSpd = 5;

    private void Start()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(1);
        sameTwo = GameObject.Find("Canvas/Panel/BlackBoard/SameTwo");
        joker = GameObject.Find("Canvas/Panel/BlackBoard/Joker");
        stagger = GameObject.Find("Canvas/Panel/BlackBoard/Stagger");
        tips = GameObject.Find("Canvas/Panel/Tips");
        MarkPos(sameTwo, SingletonMonoBehaviour<DataManager>.Instance.isSameTwo);
        MarkPos(joker, SingletonMonoBehaviour<DataManager>.Instance.isJoker);
        MarkPos(stagger, SingletonMonoBehaviour<DataManager>.Instance.isStagger);
        // The flag is read before it is set to true, so the notice appears only when the saved
        // prefs show no earlier visit.
        bool first = PlayerPrefsX.GetBool("FirstRulePage", false);
        if (!first)
        {
            SingletonMonoBehaviour<DataManager>.Instance.InstantiateNotice("ストーリーを読み進めると、\nここでルール変更出来ます。");
        }
        PlayerPrefsX.SetBool("FirstRulePage", true);

        adfurikunUtility = GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>();
        adfurikunUtility.showBannerAd(0);
    }

    public void SetSameTwo()
    {
        // localLock indices 0, 1 and 2 belong to SameTwo, Joker and Stagger; a false entry leaves
        // the rule as it is.
        if (SingletonMonoBehaviour<DataManager>.Instance.localLock[0])
        {
            SingletonMonoBehaviour<DataManager>.Instance.isSameTwo = !SingletonMonoBehaviour<DataManager>.Instance.isSameTwo;
            PlayerPrefsX.SetBool("SameTwo", SingletonMonoBehaviour<DataManager>.Instance.isSameTwo);
            MarkPos(sameTwo, SingletonMonoBehaviour<DataManager>.Instance.isSameTwo);
        }
    }

    public void SetJoker()
    {
        if (SingletonMonoBehaviour<DataManager>.Instance.localLock[1])
        {
            SingletonMonoBehaviour<DataManager>.Instance.isJoker = !SingletonMonoBehaviour<DataManager>.Instance.isJoker;
            PlayerPrefsX.SetBool("Joker", SingletonMonoBehaviour<DataManager>.Instance.isJoker);
            MarkPos(joker, SingletonMonoBehaviour<DataManager>.Instance.isJoker);
        }
    }

    public void SetStagger()
    {
        if (SingletonMonoBehaviour<DataManager>.Instance.localLock[2])
        {
            SingletonMonoBehaviour<DataManager>.Instance.isStagger = !SingletonMonoBehaviour<DataManager>.Instance.isStagger;
            PlayerPrefsX.SetBool("Stagger", SingletonMonoBehaviour<DataManager>.Instance.isStagger);
            MarkPos(stagger, SingletonMonoBehaviour<DataManager>.Instance.isStagger);
        }
    }

    /// <summary>
    /// Puts obj's "Mark" child relative to its "OnOff" child. With the defaults, b true places the
    /// mark at OnOff + (-112, 10, 0) and b false at OnOff + (100, 10, 0).
    /// </summary>
    private void MarkPos(GameObject obj, bool b)
    {
        RectTransform objR = obj.transform.FindChild("Mark").GetComponent<RectTransform>();
        float x;
        if (b)
        {
            x = markX[0];
        }
        else
        {
            x = markX[1];
        }
        objR.localPosition = obj.transform.FindChild("OnOff").GetComponent<RectTransform>().localPosition + new Vector3(x, markY, 0);
    }

    public void OnTips(int num)
    {
        string s = string.Empty;
        // The coroutine runs up to its first yield right away, which only activates the panel at
        // scale zero, so the text below is set before the frame grows into view.
        StartCoroutine(OpenTips());

        // Each case shows the rule's explanation when its localLock entry is true, and otherwise
        // the message naming the story episode that unlocks it. Any other num leaves s empty,
        // which blanks the text.
        switch (num)
        {
            case 0:
                if (SingletonMonoBehaviour<DataManager>.Instance.localLock[0])
                {
                    s = "場のカードが全て同じマークの時、\nその中に2があれば\nそのトリックの勝者になります。\nただし役札である\nスペードA・正Jには勝てません。\n最初のトリックに\n出した場合は無効となります。";
                }
                else
                {
                    s = "3話を見ることで\nONにすることができます。";
                }
                break;
            case 1:
                if (SingletonMonoBehaviour<DataManager>.Instance.localLock[1])
                {
                    s = "トリックの一番手に出した場合に\n切り札として扱われます。\nどのカードよりも弱い為\n勝つことはできません。";
                }
                else
                {
                    s = "7話を見ることで\nONにすることができます。";
                }
                break;
            case 2:
                if (SingletonMonoBehaviour<DataManager>.Instance.localLock[2])
                {
                    s = "スペードAとハートQが\n同トリックに出た場合に限り、\nハートのQが勝者になります。\nそれ以外の場合でハートQが\n出た場合は普通のカードと\n同等に扱われます。";
                }
                else
                {
                    s = "9話を見ることで\nONにすることができます。";
                }
                break;
        }
        tips.transform.FindChild("Frame/Text").GetComponent<Text>().text = s;
    }

    public void OnTipsBack()
    {
        StartCoroutine(ExitTips());
    }

    private IEnumerator OpenTips()
    {
        tips.SetActive(true);
        GameObject obj = tips.transform.FindChild("Frame").gameObject;

        obj.transform.localScale = Vector3.zero;
        float scale = 0;
        // The last scale set inside the loop is at most one, so it is set to exactly one after the
        // loop ends.
        while (scale <= 1)
        {
            obj.transform.localScale = Vector3.one * scale;
            scale += noticeSpd*Time.deltaTime;
            yield return 0;
        }
        obj.transform.localScale = Vector3.one;
    }

    private IEnumerator ExitTips()
    {
        GameObject obj = tips.transform.FindChild("Frame").gameObject;
        float scale = 1;
        // The last value set inside the loop can be slightly above zero before the panel is
        // hidden; OpenTips resets the scale to zero the next time it runs.
        while (scale >= 0)
        {
            obj.transform.localScale = Vector3.one * scale;
            scale -= noticeSpd * Time.deltaTime;
            yield return 0;
        }
        tips.SetActive(false);
    }
}

/*
 * Runs the title screen. Start finds the start prompt and the credit popup, calls showBannerAd(0)
 * and starts StartAnim, which blinks the prompt forever. SetCredit opens or closes the credit
 * popup when UI events call it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Title : MonoBehaviour {

    Image start;
    GameObject credit;
    AdfurikunUtility adfurikunUtility;

    void Start()
    {
        start = GameObject.Find("Canvas/Panel/Start").GetComponent<Image>();
        credit = GameObject.Find("Canvas/Panel/CreditPopup");
        adfurikunUtility = GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>();
        adfurikunUtility.showBannerAd(0);
        StartCoroutine(StartAnim());
    }

    //Startのアニメーション
    IEnumerator StartAnim()
    {
        float alpha = 0;
        bool isInvisible = false;
        float speed = 0.7f;
        while (true)
        {
            // Alpha moves 0.7 per second between 0 and 1, so each fade in or out lasts about 1.4
            // seconds, and the clamps flip direction at each end.
            if (alpha <= 0)
            {
                alpha = 0;
                isInvisible = true;

            }
            if (alpha >= 1)
            {
                alpha = 1;
                isInvisible = false;
            }
            if (isInvisible) alpha += Time.deltaTime * speed;
            else alpha -= Time.deltaTime * speed;

            start.color = new Color(1, 1, 1, alpha);

            yield return 0;
        }
    }

    public void SetCredit(bool b)
    {
        // Requests made while the splash screen is showing are ignored.
        if (Application.isShowingSplashScreen == false)
        {
            this.credit.SetActive(b);
        }
    }
}

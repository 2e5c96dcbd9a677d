/*
 * Loops a tap animation: every animSpd seconds (one second here) the Image shows the next sprite
 * from Image/etc/tap_anime, wrapping back to the first after the last.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TapAnim : MonoBehaviour {

    Image img;
    Sprite[] sp;

    float animSpd = 1;

    void Start()
    {
        img = GetComponent<Image>();
        sp = Resources.LoadAll<Sprite>("Image/etc/tap_anime");
        StartCoroutine(Anim());
    }

    IEnumerator Anim()
    {
        int i = 0;
        while (true)
        {
            img.sprite = sp[i];
            yield return new WaitForSeconds(animSpd);
            if (i < sp.Length - 1)
            {
                i++;
            }
            else
            {
                i = 0;
            }
        }
    }
}

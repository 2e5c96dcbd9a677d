/*
 * Keeps the image black while the engine splash screen shows, then fades it to white, holds for
 * two seconds, fades it back to black and destroys its object. The fade steps are counted per
 * frame, not per second: at 0.02 each fade lasts about 50 frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Splash : MonoBehaviour
{
    private Image image;

	private void Start()
    {
        image = GetComponent<Image>();
        StartCoroutine(ScreenSplash());
    }

    private IEnumerator ScreenSplash()
    {
        image.color = new Color(0f, 0f, 0f, 1f);
        while (Application.isShowingSplashScreen)
        {
            yield return 0;
        }
        float colorNum = 0;
        float speed = 0.02f;
        while (colorNum < 1)
        {
            image.color = new Color(colorNum, colorNum, colorNum, 1.0f);
            colorNum += speed;
            yield return 0;
        }
        yield return new WaitForSeconds(2);
        colorNum = 1;
        while (colorNum > 0)
        {
            image.color = new Color(colorNum, colorNum, colorNum, 1.0f);
            colorNum -= speed;
            yield return 0;
        }
        Destroy(gameObject);
    }
}

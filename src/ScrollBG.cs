/*
 * Scrolls a RawImage's texture by moving its uvRect each frame. Mathf.Repeat keeps the offset
 * between 0 and 1, moveX and moveY scale each axis, and the x offset is negated.
 */
using UnityEngine;

public class ScrollBG : MonoBehaviour
{
    public float speed = 0.1f;
    public int moveX = 1;
    public int moveY = 1;
    public float uvW = 1;
    public float uvH = 1;

    void Update()
    {
        float x = Mathf.Repeat(Time.time * speed, 1);
        float y = Mathf.Repeat(Time.time * speed, 1);
        GetComponent<UnityEngine.UI.RawImage>().uvRect = new Rect(-x*moveX, y*moveY, uvW, uvH);
    }
}

/*
 * Slides a RawImage's texture sideways each frame; at quadSpeed -2 the offset wraps twice per
 * second.
 */
using UnityEngine;

public class SpriteRepeat : MonoBehaviour
{
    public float quadSpeed = -2;

	void Start()
    {
	
	}
	
	void Update()
    {
        float x = Mathf.Repeat(Time.time * quadSpeed, 1);
        GetComponent<UnityEngine.UI.RawImage>().uvRect = new Rect(x, 0, 1, 1);
    }
}

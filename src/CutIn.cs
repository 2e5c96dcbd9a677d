/*
 * Slides a child portrait image across this object and back out, with a sound, then hides both
 * images again. Start caches the child, so it must run before Move or SetCutIn. SetCutIn only
 * swaps the portrait's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class CutIn : MonoBehaviour
{

	/// <summary>
	/// Units per second, because every step is scaled by Time.deltaTime; with posOffset 10 each
	/// slide takes about 0.5 s.
	/// </summary>
	const float speed = 20.0f;
	const float posOffset = 10;

	GameObject cutInObj;

	// Use this for initialization
	void Start()
	{
		cutInObj = this.transform.FindChild("CutIn").gameObject;
		this.GetComponent<RawImage>().enabled = false;
		cutInObj.GetComponent<Image>().enabled = false;
	}

	IEnumerator Move()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(9);
		cutInObj.GetComponent<Image>().enabled = true;
		this.GetComponent<RawImage>().enabled = true;
		cutInObj.transform.position = this.transform.position + Vector3.right * posOffset;
		// Stops while one more frame's step would still land right of center, so the portrait
		// never overshoots; the next line then snaps it exactly to center.
		while (this.transform.position.x + speed * Time.deltaTime < cutInObj.transform.position.x)
		{
			cutInObj.transform.position += Vector3.left * speed * Time.deltaTime;
			yield return 0;
		}
		cutInObj.transform.position = this.transform.position;
		yield return new WaitForSeconds(0.5f);
		// The exit ends once the portrait is posOffset units left of center, mirroring where it
		// started.
		while (this.transform.position.x - posOffset < cutInObj.transform.position.x)
		{
			cutInObj.transform.position += Vector3.left * speed * Time.deltaTime;
			yield return 0;
		}
		// Both are hidden again once the portrait is out.
		this.GetComponent<RawImage>().enabled = false;
		cutInObj.GetComponent<Image>().enabled = false;
		yield return 0;
	}

	public void SetCutIn(string str)
	{
		// str is a path under a Resources folder, resolved as a Sprite asset.
		cutInObj.GetComponent<Image>().sprite = (Sprite)Resources.Load(str, typeof(Sprite));
	}
}

/*
 * Shows a short emotion icon on this Image. Start loads three sprites, remembers the starting
 * rotation and hides the image. FeelingAnim then fades the image in, runs a half-second motion,
 * and fades it out again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Feeling : MonoBehaviour {
	Quaternion firstRotation;
	Sprite[] feelImage = new Sprite[3];

	void Start () {
		feelImage[0] = Resources.Load<Sprite>("Image/Main/UI/odoroki");
		feelImage[1] = Resources.Load<Sprite>("Image/Main/UI/kanasii");
		feelImage[2] = Resources.Load<Sprite>("Image/Main/UI/yorokobi");
		firstRotation = GetComponent<RectTransform>().localRotation;
		GetComponent<Image>().color = Color.clear;
	}

	/// <summary>
	/// The id is 1-based: 1, 2 and 3 select the sprites loaded into slots 0, 1 and 2.
	/// </summary>
	IEnumerator FeelingAnim (int id) {
		float loopTime = 0;
		int speed = 4;
		id--;
		GetComponent<Image>().sprite = feelImage[id];
		GetComponent<RectTransform>().localRotation = firstRotation;
		// With a speed of 4, each fade takes about 0.25 seconds.
		while(loopTime < 1) {
			GetComponent<Image>().color = new Color(1,1,1,loopTime);
			loopTime += Time.deltaTime * speed;
			yield return 0;
		}
		GetComponent<Image>().color = Color.white;
		loopTime = 0;
		Vector3 pos = GetComponent<RectTransform>().localPosition;
		while(loopTime < 0.5f) {
			switch(id) {
			case 0:
				// Drifts up and toward the parent's x (right when the two are equal).
				GetComponent<RectTransform>().localPosition += new Vector3(Mathf.Sign(transform.parent.position.x - transform.position.x) * 5f,5,0) * Time.deltaTime;
				break;
			case 1:
				// Each frame it sets the position to the saved position plus a random offset of
				// -50 to 49 scaled by deltaTime, so the icon shakes instead of drifting.
				GetComponent<RectTransform>().localPosition = pos + (Vector3.right * Random.Range(-50,50)) * Time.deltaTime;
				break;
			case 2:
				// At 750 degrees per second, the 0.5-second phase turns the icon about 375
				// degrees.
				GetComponent<RectTransform>().localRotation = Quaternion.AngleAxis(loopTime * 750,Vector3.forward);
				break;
			}
			loopTime += Time.deltaTime;
			yield return 0;
		}
		loopTime = 0;
		while(loopTime < 1) {
			GetComponent<Image>().color = new Color(1,1,1,1 - loopTime);
			loopTime += Time.deltaTime * speed;
			yield return 0;
		}
		GetComponent<Image>().color = Color.clear;
	}
}

/*
 * Flashes this Image half-transparent red once a second until FlashStop is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Flashing : MonoBehaviour {
	bool isFlash;

	IEnumerator FlashImage () {
		isFlash = true;
		// The flag is checked only once per one-second cycle, so stopping takes effect at the end
		// of that cycle.
		while(isFlash) {
			GetComponent<Image>().color = new Color(1,0,0,0.5f);
			yield return new WaitForSeconds(0.5f);
			GetComponent<Image>().color = Color.clear;
			yield return new WaitForSeconds(0.5f);
		}
		GetComponent<Image>().color = Color.clear;
	}

	public void FlashStop () {
		isFlash = false;
	}
}

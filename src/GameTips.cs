/*
 * Shows a paged tips panel. OnGameTips loads a resource text with one page per line and shows the
 * first page. OnRight and OnLeft move within bounds, and Update hides each arrow at its end. In
 * the Menu scene, opening and closing are animated by scaling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class GameTips : MonoBehaviour {
	Text tipsText;
	Text page;
	string[] tipsSt;
	int index;

	GameObject right;
	GameObject left;
	/// <summary>
	/// The child references are cached before the panel hides itself, since they are needed later.
	/// </summary>
	void Awake(){
		 tipsText=transform.FindChild ("Text").GetComponent<Text>();
		page = transform.FindChild ("Page").GetComponent<Text> ();
		right = transform.FindChild ("Right").gameObject;
		left = transform.FindChild ("Left").gameObject;
		gameObject.SetActive (false);
	}

	void Update(){
		if (index == 0) {
			left.SetActive (false);
		} else {
			left.SetActive(true);
		}

		if (index == tipsSt.Length - 1) {
			right.SetActive (false);
		} else {
			right.SetActive (true);
		}
	}

	/// <summary>
	/// The index stops at the last page, and the text and counter are refreshed on every press.
	/// </summary>
	public void OnRight(){
		if (index < tipsSt.Length - 1) {
			index++;
		}
			tipsText.text =tipsSt[index];
			page.text=(index+1)+"/"+tipsSt.Length;

	}
	public void OnLeft(){
		if (index > 0) {
			index--;
		}
			tipsText.text =tipsSt[index];
			page.text=(index+1)+"/"+tipsSt.Length;

	}

	/// <summary>
	/// Opening in Menu starts the scale-in coroutine, while the page text loads at once.
	/// </summary>
	public void OnGameTips(string st){
		gameObject.SetActive (true);
		if (Application.loadedLevelName == "Menu") {
			StartCoroutine (OpenNotice ());
	
	}


		string data = GetComponent<FileRead> ().ResourcesRead (st);
		tipsSt=data.Split ('\n');

		// Every new tips text starts on page one, shown as "1/N".
		index = 0;
		for (int i = 0; i < tipsSt.Length; i++) {
			tipsSt [i] = tipsSt [i].Replace ("<br>", "\n");
		}
		tipsText.text = tipsSt [index];
		page.text=(index+1)+"/"+tipsSt.Length;

	}
	public void ExitGameTips(){
		if (Application.loadedLevelName == "Menu") {
			StartCoroutine (ExitNotice ()); 
		} else {
			gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// At a speed of 5 per second, a full scale change takes about 0.2 seconds.
	/// </summary>
	float noticeSpd=5;
	IEnumerator OpenNotice(){
		gameObject.SetActive (true);
		transform.localScale = Vector3.zero;
		float scale=0;
		while (scale <= 1) {
			transform.localScale = Vector3.one * scale;	
			scale +=  noticeSpd * Time.deltaTime;
			yield return 0;
		}
		// The loop can end above 1, so the scale is set exactly to one here.
		transform.localScale = Vector3.one;
	}
	
	IEnumerator ExitNotice(){
		float scale=1;
		while (scale>=0) {
			transform.localScale = Vector3.one * scale;	
			scale -= noticeSpd  * Time.deltaTime;
			yield return 0;
		}
		gameObject.SetActive (false);
	}
}

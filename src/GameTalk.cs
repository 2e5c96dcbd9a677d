/*
 * Plays a two-character talk scene with Napoleon and another character. Start caches the
 * portraits, balloons and name plates, loads face positions through ReadData, and hides every
 * child. NapoleonTalk fills in the names, faces and lines from a per-character CSV, shows the
 * balloons and background, and then waits until OnTouch sets isTouch. SetCanTouch controls whether
 * touches can end the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class GameTalk : MonoBehaviour {

	Image[] charImage = new Image[2];
	GameObject[] balloon =new GameObject[2];

	private char[] updateText ;
	bool isTouch;
	float[][] imageData;

	private Image[] charaName=new Image[2];

	bool canTouch=true;

	void Start () {
		charImage [0] = transform.FindChild ("Napoleon").GetComponent<Image> ();
		charImage [1] = transform.FindChild ("Other").GetComponent<Image> ();
		balloon [0] = transform.FindChild ("NapoleonBalloon").gameObject;
		balloon [1] = transform.FindChild ("OtherBalloon").gameObject;

		for (int i = 0; i < 2; i++) {
			charaName [i] = balloon [i].transform.FindChild ("Name").GetComponent<Image> ();
		}

		GetComponent<Image> ().enabled = false;

		ReadData ();
		SetEnabled (false);
	}
	public void SetEnabled(bool b){
		foreach (Transform t in transform) {
			t.gameObject.SetActive (b);
		}

	}

	/// <summary>
	/// In id, id[0] is Napoleon's character, id[1] is the other character or -1, and id[2] picks
	/// the scene. talkID holds two row/column pairs for the balloon lines. faceID holds two
	/// row/column pairs for cells whose text before "_" is a face sprite index. For example, with
	/// id[2]=1 and id[1]=3, the other balloon shows row 13, column 6.
	/// </summary>
	IEnumerator NapoleonTalk(int[] id){
		Data data = new Data ();
	
		// Both characters' lines come from one file, chosen only by id[0]'s image name.
		string st = GetComponent<FileRead> ().ResourcesRead ("Text/GamePart/" +data.CharacterImage(id[0]));
		string[] lineArray = st.Split ('\n');
		string[][] talkData = new string[lineArray.Length][];
		for(int i=0;i<talkData.Length;i++){
			talkData[i] = lineArray [i].Split (',');
		}

		for (int j = 0; j < 2; j++) {
			charaName [j].color = data.GetCharacterColor (id [j]);
			charaName [j].transform.FindChild ("Text").GetComponent<Text> ().text = data.GetFullName (id [j]);
		}
		int[] talkID = new int[4];
		int[] faceID = new int[4];
		switch (id [2]) {
		case 0:
			// Random.Range with ints excludes 2, so Napoleon's line and face come from row 6 or
			// row 7.
			int random = Random.Range (0, 2);
			talkID [0] = 6 + random;
			talkID [1] = 4;
			talkID [2] = 0;
			talkID [3] = 0;
			faceID[0]=6+random;
			faceID[1]=7;
			faceID[2]=0;
			faceID[3]=0;
			break;
		case 1:
			talkID [0] = 10;
			talkID [1] = 4;
			talkID [2] = 10 + id [1];
			talkID [3] = 6;
			faceID[0]=10;
			faceID[1]=3;
			faceID[2]=10+id[1];
			faceID[3]=7;
			break;
		case 2:
			talkID [0] = 18;
			talkID [1] = 4;
			talkID [2] = 18 + id [1];
			talkID [3] = 6;
			faceID[0]=18;
			faceID[1]=3;
			faceID[2]=18+id[1];
			faceID[3]=7;
			break;
		case 3:
			talkID [0] = 26;
			talkID [1] = 4;
			talkID [2] = 0;
			talkID [3] = 0;
			faceID[0]=26;
			faceID[1]=5;
			faceID[2]=0;
			faceID[3]=0;
			break;
		case 4:
			talkID [0] = 28;
			talkID [1] = 4;
			talkID [2] = 0;
			talkID [3] = 0;
			faceID[0]=28;
			faceID[1]=5;
			faceID[2]=0;
			faceID[3]=0;

			break;
		}

		for (int i = 0; i < charImage.Length; i++) {
			// A slot whose id is -1 keeps its portrait unchanged and gets no face.
			if (id [i] != -1) {
				charImage [i].gameObject.SetActive (true);
				charImage [i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/Main/GameTalk/" + data.CharacterImage (id [i]));

				Sprite[] faceSprite = Resources.LoadAll<Sprite> ("Image/Talk/Character/Face/" + data.CharacterImage (id [i]));
				var face = charImage [i].transform.FindChild ("Face").gameObject;

				int[] faceSuffix=new int[2];
				// Napoleon reads his face from faceID pair 0,1, and the other character from pair
				// 2,3.
				if (i == 0) {
					faceSuffix [0] = 0;
					faceSuffix [1] = 1;
				} else {
					faceSuffix [0] = 2;
					faceSuffix [1] = 3;
				}

				string[] faceSp=talkData [faceID[faceSuffix[0]]][faceID[faceSuffix[1]]].Split ('_');
				Debug.Log(faceSp[0]);
				face.GetComponent<Image>().sprite=faceSprite[int.Parse (faceSp[0])];
				// Each imageData row gives x, y and a size, which is used for both width and
				// height.
				face.GetComponent<RectTransform>().sizeDelta=new Vector2(imageData [id [i]] [2], imageData [id [i]] [2]);
				face.GetComponent<RectTransform>().anchoredPosition=new Vector3(imageData [id [i]] [0], imageData [id [i]] [1],0);
				balloon [i].transform.FindChild("Text").GetComponent<Text>().text=string.Empty;

			}
		}

		balloon [0].gameObject.SetActive (true);
		// The "<br>" markers are replaced in talkData itself before display.
		talkData [talkID [0]] [talkID [1]] = talkData [talkID [0]] [talkID [1]].Replace ("<br>", "\n");
		balloon [0].transform.FindChild ("Text").GetComponent<Text> ().text =talkData [talkID [0]] [talkID [1]] ;

		if (id [1] != -1) {
			balloon [1].gameObject.SetActive (true);
			 talkData [talkID [2]] [talkID [3]] = talkData [talkID [2]] [talkID [3]].Replace ("<br>", "\n");
			balloon [1].transform.FindChild ("Text").GetComponent<Text> ().text = talkData [talkID [2]] [talkID [3]];
		}
		// isTouch is reset before the background image is enabled. The loop then yields once per
		// frame until OnTouch runs.
		isTouch = false;
		GetComponent<Image> ().enabled = true;
		while (!isTouch) {
			yield return 0;
		}
		SetEnabled (false);
		yield return 0;
	}


	/// <summary>
	/// Does nothing while canTouch is false. Otherwise it ends the wait in NapoleonTalk and hides
	/// the background.
	/// </summary>
	public void OnTouch(){
		if (canTouch) {
			isTouch = true;
			GetComponent<Image> ().enabled = false;
		}
	}

	/// <summary>
	/// Skips the header line and the first column of each line. File line i fills imageData[i-1].
	/// The array holds one slot per character count from Data.
	/// </summary>
	void ReadData(){
		Data data = new Data ();
		imageData=new float[data.GetCharacterNum()][];
		string st = GetComponent<FileRead> ().ResourcesRead ("Text/GamePart/GameTalkFacePos");
		string[] lineArray = st.Split ('\n');
		for (int i = 1; i < lineArray.Length; i++) {
			string[] array=lineArray [i].Split (',');
			float[] data1=new float[array.Length-1];
			imageData[i-1]=new float[array.Length-1];
			for(int j=1;j<array.Length;j++){
				data1[j-1]=float.Parse (array[j]);
			}
			imageData[i-1]=data1;
		}
	}

	public void SetCanTouch(bool b){
		canTouch = b;
	}
}

/*
 * Drives the end-of-round result panel for five players. Start finds the child objects and hides
 * them. SetPlayerName and SetCardNum then fill names, side colours and per-player card counts, and
 * SetCardNum also adds the counts into the two side totals. The Screen coroutine reveals the parts
 * one at a time with a sound and a delay between steps. It then picks the winning side's banner
 * and a sound based on whether seat 0 is on the Napoleon side. WaitOff removes the delay for waits
 * that have not started yet.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class Result : MonoBehaviour {
    GameObject napoleonCardText;
    GameObject forceCardText;
    GameObject selectNum;
    GameObject bg;
    Image resultText;
    /// <summary>
    /// SetCardNum adds into both totals and never resets them, so they hold the sum of every call
    /// made on this instance.
    /// </summary>
    int napoleonCard = 0;
    int forceCard = 0;
    /// <summary>
    /// Starts false and is only ever set to true, in SetPlayerName, when seat 0 is on the Napoleon
    /// side.
    /// </summary>
    bool playerRole;
    Text[] charName = new Text[5];
    Text[] getNum = new Text[5];
    float speed = 0.5f;

    void Start () {
        napoleonCardText = this.transform.FindChild ("NapoleonCard").gameObject;
        forceCardText = this.transform.FindChild ("ForceCard").gameObject;
        selectNum = this.transform.FindChild ("SelectNum").gameObject;
        bg = this.transform.FindChild ("BG").gameObject;
        napoleonCardText.SetActive (false);
        forceCardText.SetActive (false);
        selectNum.SetActive (false);
        bg.SetActive (false);
        // Children must be named Char1 to Char5, and each needs a child named Text that holds that
        // player's card count.
        for (int i = 0; i < 5; i++) {
            charName [i] = transform.FindChild("Char"+(i+1)).GetComponent<Text> ();
            getNum[i] = charName[i].transform.FindChild("Text").GetComponent<Text>();
            charName[i].gameObject.SetActive(false);
        }
        resultText = this.transform.FindChild("ResultText").GetComponent<Image>();
        resultText.gameObject.SetActive(false);

        this.transform.FindChild ("Panel").gameObject.SetActive (false);

    }

    /// <summary>
    /// Both arrays need at least five entries, or indexing throws. The Napoleon side is coloured
    /// red and the other side blue.
    /// </summary>
    public void SetPlayerName (string[] name, bool[] isNapoleon) {
        for (int i = 0; i < 5; i++) {

            charName [i].text = name [i];
            if (isNapoleon [i]) {
                charName [i].GetComponent<Text> ().color = Color.red;
            } else {
                charName [i].GetComponent<Text> ().color = Color.blue;
            }
        }
        if (isNapoleon [0]) {
            playerRole = true;
        }
    }

    /// <summary>
    /// Example: with num {3,2,4,1,0} and isNapoleon {true,false,true,false,false}, napoleonCard
    /// becomes 7 and forceCard becomes 3.
    /// </summary>
    public void SetCardNum (int[] num, bool[] isNapoleon) {
        for (int i = 0; i < 5; i++) {
            getNum [i].text = num [i].ToString () + "枚";
            if (isNapoleon [i]) {
                napoleonCard += num [i];
            } else {
                forceCard += num [i];
            }
        }
        napoleonCardText.transform.FindChild ("Text").GetComponent<Text> ().text = napoleonCard.ToString () + "枚";
        forceCardText.transform.FindChild ("Text").GetComponent<Text> ().text = forceCard.ToString () + "枚";
    }

    /// <summary>
    /// Here isNapoleon means the Napoleon side won. Each step waits speed seconds, read when that
    /// wait is created.
    /// </summary>
    IEnumerator Screen (bool isNapoleon) {
        this.transform.FindChild ("Panel").gameObject.SetActive (true);
        bg.SetActive (true);
        for (int i = 0; i < 5; i++) {
            charName [i].gameObject.SetActive (true);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (5);
            yield return new WaitForSeconds (speed);
        }
        napoleonCardText.SetActive (true);
        forceCardText.SetActive (true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (5);
        yield return new WaitForSeconds (speed);
        // Shows the Napoleon side's total against the goal, for example "7/13". It needs a scene
        // object named GameManager.
        selectNum.transform.FindChild ("Text").GetComponent<Text> ().text =napoleonCard.ToString()+"/"+ GameObject.Find ("GameManager").GetComponent<GameManager> ().GetNapoleonGoalNum ();
        selectNum.SetActive (true);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (5);
        yield return new WaitForSeconds (speed);
        if (isNapoleon) {
            resultText.sprite = Resources.Load<Sprite> ("Image/UI/napoleon_win");
        } else {
            resultText.sprite = Resources.Load<Sprite> ("Image/UI/rengou_win");
        }
        // Sound 8 plays when seat 0's side won and sound 10 when it lost: a Napoleon seat 0
        // matches a Napoleon win, and any other seat 0 matches a force win.
        if (playerRole) {
            if (isNapoleon) {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (8);
            } else {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (10);
            }
        } else {
            if (!isNapoleon) {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (8);
            } else {
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (10);
            }
        }
        resultText.gameObject.SetActive (true);
        yield return 0;
    }

    /// <summary>
    /// Waits already running keep their length; only later waits in Screen become zero-length.
    /// </summary>
    public void WaitOff () {
        speed = 0;
    }


}

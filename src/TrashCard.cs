/*
 * Backs a confirmation dialog for discarding the cards selected in Player1's hand. OnYes plays
 * each selected card's Trash coroutine in turn and destroys those cards. It then restarts
 * GameManager's MainManager coroutine, resets card positions and closes the dialog. OnNo clears
 * every selection and returns to the SelectPlayer coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TrashCard : MonoBehaviour {

    GameManager gameManager;
    Text trashText;
    bool isTrash;

    void Start()
    {
        this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        this.trashText = transform.FindChild("Text").GetComponent<Text>();
    }

    void Update()
    {
        // The count shown is GetCardMaxNum() minus 50, refreshed every frame.
        trashText.text = "この" + (this.gameManager.GetCardMaxNum() - 50) + "枚でよろしいですか？";
    }

    public void OnYes()
    {
        // The dialog stays up while the cards go; a second tap starts no second discard.
        if (!isTrash)
        {
            isTrash = true;
            StartCoroutine(Trash());
        }
    }

    IEnumerator Trash()
    {
        // Yielding on each card's Trash coroutine plays the discards one after another.
        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            if (child.GetComponent<CardData>().GetSelect())
            {
                Debug.Log("捨てます");
                yield return child.GetComponent<CardData>().StartCoroutine("Trash");
            }
        }
        // Destroy takes effect only after the current frame's update, so removing children while
        // iterating over them does not disturb the loop.
        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            if (child.GetComponent<CardData>().GetSelect())
            {
                Destroy(child.gameObject);
            }
            yield return 0;
        }
        gameManager.StartCoroutine("MainManager");
        gameManager.CardPositionReset();
        gameManager.SetDialogue(false);
        isTrash = false;
    }

    public void OnNo()
    {
        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            // SetState(1) is applied to every card, whether selected or not.
            child.GetComponent<CardData>().NotSelect();
            child.GetComponent<CardData>().SetState(1);
        }
        gameManager.StartCoroutine("SelectPlayer");
        gameManager.SetDialogue(false);
    }
}

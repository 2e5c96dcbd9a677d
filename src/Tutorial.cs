/*
 * Runs a scripted five-seat tutorial hand of the Napoleon card game, using state inherited from
 * GameManager. Start reads a fixed deal for the current tutorialNum from a text resource into
 * cardNum and sets up the seats. Dealing, bidding, taking the kitty, discarding, the ten tricks
 * and the result each run as a separate coroutine, and most of them hand control back to the talk
 * panel through TutorialTalk.TalkBack or LabelJump when they finish. MainManager plays the tricks
 * as one stored enumerator that stops itself whenever the talk must advance, and
 * MainCoroutineStart later continues it from where it stopped. Per-turn card lists read by DataSet
 * limit which cards the human may play and choose which talk label follows each play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//　シーン遷移
using UnityEngine.SceneManagement;

/// <summary>
/// Relies on fields inherited from GameManager such as cardNum, characterData, turnPlayer, trump
/// and napoleonNum, which Start and the stage coroutines fill in.
/// </summary>
public class Tutorial : GameManager
{
    /// <summary>
    /// Selects the TutorialCard resource to read, and branches seat setup and the end of
    /// OpenTheGame: 1 goes straight to play, 2 returns to the talk.
    /// </summary>
    int tutorialNum;
    /// <summary>
    /// Per-turn script filled by DataSet. Row r lists the cards the human may play on scripted turn
    /// r, with the suit in tutorialSuit, the rank in tutorialRank and the talk label in
    /// tutorialLabel, all three sharing the same [row][entry] shape.
    /// </summary>
    int[][] tutorialSuit;
    int[][] tutorialRank;
    string[][] tutorialLabel;
    /// <summary>
    /// Added to the trick index to choose the script row, so each AddOffset call moves every later
    /// human turn one row further down the file.
    /// </summary>
    int handOffset;
    /// <summary>
    /// Held true while Notice shows its banner; SetStop(false) lets Notice continue.
    /// </summary>
    bool isStop;
    /// <summary>
    /// Set by TrashYes and cleared only when Trash has finished.
    /// </summary>
    bool isTrash;
    GameObject talk;
    /// <summary>
    /// Created once in Start so that stopping it and starting it again resumes the same trick loop
    /// instead of beginning a new one.
    /// </summary>
    IEnumerator mainCoroutine;
    /// <summary>
    /// While true, MainManager pauses at each human turn and after each trick so the talk can
    /// advance; SetisTutorial changes it.
    /// </summary>
    bool isTutorial = true;

    // スタート時の処理
    void Start()
    {

        // BGMを再生する
        AudioManager.Instance.PlayBGM(0);

        tutorialNum = DataManager.Instance.tutorialNum;
        cardNum = new int[52];

        mainCoroutine = MainManager();

        DataManager.Instance.isTutorial = true;

        // セリフ
        talk = GameObject.Find("Canvas/Panel/Talk");

        // Needs tutorialNum and cardNum from the lines above; it fills all five ten-card hands and
        // the kitty slots before any card object is created.
        SetPlayerCard();

        // カードのプレハブをロードする
        card = Resources.Load("Prefabs/Card") as GameObject;

        // カードの持ち札を表示する
        cardPos = GameObject.Find("Canvas/Panel/CardPos");

        // ゲームデータ
        gameData = GameObject.Find("Canvas/Panel/GameData").GetComponent<GameData>();

        notice = GameObject.Find("Canvas/Panel/UI/Notice");

        // SetCharacter runs as a coroutine and yields one frame before it finds the CharacterData
        // objects and fills playerName.
        StartCoroutine(SetCharacter());
    }

    void SetPlayerCard()
    {

        // The resource name ends with tutorialNum, for example TutorialCard2 for tutorial 2.
        string cardList = GetComponent<FileRead>().ResourcesRead("Text/TalkPart/TutorialCard" + tutorialNum);
        string[] cards = cardList.Split('\n');

        for (int i = 1; i < cards.Length; i++)
        {
            string[] card = cards[i].Split(',');
            for (int j = 0; j < card.Length; j++)
            {
                string[] suitRank = card[j].Split('_');
                int num = 0;
                switch (suitRank[0])
                {
                    case "Spade":
                        num = 0;
                        break;
                    case "Club":
                        num = 13;
                        break;
                    case "Dia":
                        num = 26;
                        break;
                    case "Heart":
                        num = 39;
                        break;
                }
                num += int.Parse(suitRank[1]);
                if (j < 5)
                {
                    cardNum[(j % 5) * 10 + (i - 1)] = num - 1;
                }
                else
                {
                    cardNum[49 + i] = num - 1;
                }
            }
        }
    }

    IEnumerator SetCharacter()
    {

        yield return 0;

        for (int i = 0; i < characterData.Length; i++)
        {
            characterData[i] = GameObject.Find("Canvas/Panel/CharacterData/Player" + (i + 1)).GetComponent<CharacterData>();
        }

        for (int i = 0; i < characterID.Length; i++)
        {
            characterID[i] = i;
        }

        // Seat i normally shows character i, but tutorial 1 swaps the characters of seats 1 and 2.
        if (tutorialNum == 1)
        {
            int temp = characterID[1];
            characterID[1] = characterID[2];
            characterID[2] = temp;
        }

        Data d = new Data();
        for (int i = 0; i < characterData.Length; i++)
        {
            characterData[i].GetComponent<CharacterData>().SetPlayerNum(characterID[i]);
            characterData[i].GetComponent<CharacterData>().SetFace(0);
            // キャラクターデータから名前を取得
            playerName[i] = d.GetCharacterName(characterID[i]);
        }

        // Tutorial 1 also darkens and hides the name of Player4. Player5 is darkened and named ？？？
        // in every tutorial.
        if (DataManager.Instance.tutorialNum == 1)
        {
            GameObject.Find("Canvas/Panel/Face/Player4").GetComponent<UnityEngine.UI.Image>().color = new Color(0.1f, 0.1f, 0.1f, 1);
            playerName[3] = "？？？";
        }

        GameObject.Find("Canvas/Panel/Face/Player5").GetComponent<UnityEngine.UI.Image>().color = new Color(0.1f, 0.1f, 0.1f, 1);
        playerName[4] = "？？？";

        // Tutorial 1 skips bidding: DataSet fixes Napoleon, trump and the goal, and loads the
        // scripted plays.
        if (tutorialNum == 1)
        {
            DataSet();
        }
    }

    /// <summary>
    /// Deals the cards on screen. It writes the seat names, creates ten cards per seat through
    /// CardOut, then places face-down kitty cards under cardPos's Card1 and Card2 from cardNum[50]
    /// and cardNum[51].
    /// </summary>
    IEnumerator OpenTheGame()
    {
        yield return new WaitForSeconds(0.05f);

        for (int i = 0; i < 5; i++)
        {
            characterData[i].GetComponent<CharacterData>().SetName(playerName[i]);
        }

        // cardPos's own image is shown only while the cards are created and is hidden again below.
        cardPos.GetComponent<UnityEngine.UI.Image>().enabled = true;

        for (int i = 1; i <= 5; i++)
        {
            CardOut(i);
        }

        int max = 3;

        // With max set to 3 the loop runs only for i = 1 and 2, so Card3 gets no card here.
        // NapoleonCardSelect later moves whatever children Card1 to Card3 hold.
        for (int i = 1; i < max; i++)
        {
            GameObject threeCard = cardPos.transform.FindChild("Card" + i).gameObject;
            GameObject newCard = Instantiate(card);
            newCard.transform.position = threeCard.transform.position;
            newCard.transform.SetParent(threeCard.transform);

            newCard.GetComponent<CardData>().SetBack(true);

            newCard.name = "Card";
            newCard.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            newCard.GetComponent<CardData>().SetNum(cardNum[49 + i]);
            newCard.transform.position = threeCard.transform.position;
        }

        cardPos.GetComponent<UnityEngine.UI.Image>().enabled = false;

        // Tutorial 1 hides the kitty area and starts the trick loop at once; tutorial 2 returns
        // control to the talk instead.
        if (tutorialNum == 1)
        {
            cardPos.SetActive(false);
            MainCoroutineStart();
        }
        else if (tutorialNum == 2)
        {
            talk.SetActive(true);
            talk.GetComponent<TutorialTalk>().TalkBack();
        }

        yield return 0;
    }

    /// <summary>
    /// Creates the ten card objects of seat name (1-based) from cardNum[(name - 1) * 10 + i]. Every
    /// card starts transparent. Only Player1's cards are made white and laid out from the hand
    /// origin; other seats' cards stay transparent and face down, scaled to 0.1 at the seat
    /// position.
    /// </summary>
    void CardOut(int name)
    {

        for (int i = 0; i < 10; i++)
        {
            GameObject player = GameObject.Find("Canvas/Panel/CharacterData/Player" + name + "/HaveCard");
            GameObject newCard = Instantiate(card);
            newCard.transform.position = cardPos.transform.position;
            newCard.transform.SetParent(player.transform);
            newCard.name = "Card";
            newCard.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
            newCard.transform.localScale = new Vector3(1, 1, 1);
            if (player.transform.parent.name != "Player1")
            {
                newCard.GetComponent<CardData>().SetBack(true);
            }
            newCard.GetComponent<CardData>().SetNum(cardNum[(name - 1) * 10 + i]);
            float x = 0, y = 0;
            // Cards six to ten are shifted by cardPosOffset. x is subtracted from the index before
            // scaling by offset, and y moves the row, the same layout CardPositionReset uses
            // later.
            if (i >= 5)
            {
                x = cardPosOffset.x;
                y = cardPosOffset.y;
            }
            Vector3 addPos = Vector3.zero;
            if (player.transform.parent.name == "Player1")
            {
                addPos = new Vector3((i - x) * offset, y, 0);

                newCard.GetComponent<UnityEngine.UI.Image>().color = Color.white;
            }
            else
            {
                newCard.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            newCard.transform.position = player.transform.position + addPos;
        }
    }

    /// <summary>
    /// Runs one scripted bidding round from st, whose underscore-separated tokens become 0 to 3 for
    /// suit names and numbers otherwise. For Heart_13_Club_14 the array is [3, 13, 1, 14]. Entries
    /// 0 and 1 limit the human's suit button and minimum bid, entries 2 and 3 are Player4's bid,
    /// and the other CPU seats bid 0 0, which counts as a pass.
    /// </summary>
    IEnumerator RoleDecide(string st)
    {

        int[] suit = new int[6];
        int[] selectNum = new int[6];
        int maxNum = 11;

        bool isPlayerPass = false;

        GameObject candidacy = GameObject.Find("Canvas/Panel/UI/Candidacy");
        string[] roleDataSt = st.Split('_');
        int[] roleData = new int[roleDataSt.Length];
        for (int i = 0; i < roleData.Length; i++)
        {
            switch (roleDataSt[i])
            {
                case "Spade":
                    roleData[i] = 0;
                    // continue skips the int.Parse below for suit tokens, so only numeric tokens
                    // are parsed.
                    continue;
                case "Club":
                    roleData[i] = 1;
                    continue;
                case "Dia":
                    roleData[i] = 2;
                    continue;
                case "Heart":
                    roleData[i] = 3;
                    continue;
            }
            roleData[i] = int.Parse(roleDataSt[i]);
        }
        // The starting minimum is 12, from maxNum + 1; the human's turn then replaces it with
        // roleData[1].
        candidacy.GetComponent<Candidacy>().SetMinNum(maxNum + 1);

        bool oldPass = isPlayerPass;

        for (int i = 1; i <= 5; i++)
        {

            GameObject player = GameObject.Find("Canvas/Panel/CharacterData/Player" + i + "/HaveCard");


            if (player.transform.parent.name == "Player1")
            {
                if (!isPlayerPass)
                {
                    candidacy.GetComponent<Candidacy>().SetSuitButton(roleData[0]);
                    candidacy.GetComponent<Candidacy>().SetMinNum(roleData[1]);
                    talk.SetActive(false);
                    // Waits until the Candidacy dialogue is closed. selectSuit and selectRank are
                    // read only after that, and a suit of 0 with rank 0 marks the human's pass.
                    yield return StartCoroutine(OpenDialogue(candidacy));


                    suit[0] = selectSuit;
                    selectNum[0] = selectRank;
                    if (suit[0] == 0 && selectNum[0] == 0)
                    {
                        isPlayerPass = true;
                    }
                }
            }
            else
            {
                if (!oldPass && isPlayerPass && maxNum > 11)
                {
                    break;
                }

                GameObject cpu = GameObject.Find("Canvas/Panel/CPU_Candidacy/Player" + i);
                cpu.SetActive(true);

                if (player.transform.parent.name == "Player4")
                {
                    suit[i - 1] = roleData[2];
                    selectNum[i - 1] = roleData[3];
                }
                else
                {
                    suit[i - 1] = 0;
                    selectNum[i - 1] = 0;
                }

                cpu.GetComponent<CPU_Candidacy>().SetData(suit[i - 1], selectNum[i - 1]);
            }
            // One frame passes between seats, so the CPU bids appear one after another.
            yield return 0;
        }

        oldPass = isPlayerPass;

        // After a one-second pause the talk resumes while the bid panels stay on screen.
        yield return new WaitForSeconds(1.0f);
        talk.SetActive(true);
        talk.GetComponent<TutorialTalk>().TalkBack();

        // Counts the non-zero bids. napoleonNum and maxNum end at the last non-zero bidder in seat
        // order, which is the winner only when that bidder is alone.
        int noPass = 0;
        for (int i = 0; i < 5; i++)
        {
            if (selectNum[i] != 0)
            {
                noPass++;
                napoleonNum = i;
                maxNum = selectNum[i];
            }
        }

        // With several bids, finds the highest bid and how many seats share it: maxMenber resets
        // to 0 on each new maximum, then the equality test counts it. If the human alone holds the
        // top bid, the minimum stays at that bid; otherwise it becomes one higher. For example,
        // bids 13, 0, 0, 14, 0 give maxNum 14 and maxMenber 1, the human is not on top, so the
        // minimum becomes 15.
        if (noPass > 1)
        {

            int maxMenber = 1;
            maxNum = selectNum[0];
            for (int i = 1; i < 5; i++)
            {
                if (maxNum < selectNum[i])
                {
                    maxNum = selectNum[i];
                    maxMenber = 0;
                }
                if (maxNum == selectNum[i])
                {
                    maxMenber++;
                }
            }
            if (maxNum == selectNum[0] && maxMenber == 1)
            {
                candidacy.GetComponent<Candidacy>().SetMinNum(maxNum);
            }
            else
            {
                candidacy.GetComponent<Candidacy>().SetMinNum(maxNum + 1);
            }
        }
        else
        {

            // A single bidder becomes Napoleon. The CPU bid panels close, the bid becomes the
            // goal, that bidder's suit becomes trump, and that bidder leads the first trick.
            Data d = new Data();

            for (int i = 2; i <= 5; i++)
            {
                GameObject.Find("Canvas/Panel/CPU_Candidacy/Player" + i).SetActive(false);
            }




            //ナポレオンになりました
            napoleonGoalNum = maxNum;
            trump = suit[napoleonNum];
            // backJack must follow trump because Judge compares the winning card against it.
            SetBackJack();
            turnPlayer = napoleonNum;
            gameData.SetNapoleon(d.GetCharacterName(characterID[napoleonNum]), trump, maxNum);

            // SetPosition 1 marks Napoleon's seat and 0 every other seat; the adjutant reveal in
            // MainManager later uses 2.
            for (int i = 0; i < characterData.Length; i++)
            {
                if (napoleonNum == i)
                {
                    characterData[i].SetPosition(1);
                }
                else
                {
                    characterData[i].SetPosition(0);
                }
            }
        }

    }
    /// <summary>
    /// Moves the kitty cards from Card1 to Card3 into Napoleon's hand. Each frame a card covers
    /// (endPos - position) / cardSpeed * deltaTime, a share of the remaining gap, so it slows as it
    /// approaches and is snapped to endPos once within 0.3.
    /// </summary>
    IEnumerator NapoleonCardSelect()
    {

        GameObject player = GameObject.Find("Canvas/Panel/CharacterData/Player" + (napoleonNum + 1) + "/HaveCard");
        float xAdd = 1.0f;
        float yAdd = 1.25f;


        for (int i = 1; i <= 3; i++)
        {
            GameObject threeCard = cardPos.transform.FindChild("Card" + i).gameObject;
            foreach (Transform child in threeCard.transform)
            {
                Vector3 endPos;

                // For the human, the cards line up above the hand at height 1.25, with xAdd
                // starting at 1 and stepping one offset per card. CPU cards fly to the seat and
                // are hidden afterwards.
                if (player.transform.parent.name == "Player1")
                {
                    endPos = player.transform.position + new Vector3(offset * xAdd, yAdd, 0);

                }
                else
                {
                    endPos = GameObject.Find("Canvas/Panel/CharacterData/Player" + (napoleonNum + 1)).transform.position;

                }

                child.SetParent(player.transform);

                while (Vector3.Distance(child.transform.position, endPos) > 0.3f)
                {
                    child.transform.position += (endPos - child.transform.position) / cardSpeed * Time.deltaTime;
                    yield return 0;
                }
                child.transform.position = endPos;
                // The sibling index puts Card1's card first, Card2's second and Card3's card back
                // at 0. This order among the hand's children also sets CardPositionReset's layout.
                if (i % 3 == 0)
                {
                    child.transform.SetSiblingIndex(0);
                }
                else
                {
                    child.transform.SetSiblingIndex(i - 1);
                }

                if (player.transform.parent.name == "Player1")
                {
                    child.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    child.GetComponent<CardData>().SetBack(false);
                }
                else
                {
                    child.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    child.GetComponent<UnityEngine.UI.Image>().color = Color.clear;
                }
                xAdd++;
            }

        }
        // The talk waits after *:NapoleonCard until the kitty is in the hand.
        talk.GetComponent<TutorialTalk>().TalkBack();
    }

    /// <summary>
    /// Lets the human choose cards to discard. Every hand card is made selectable with state 1,
    /// then the selected cards are counted each frame until the count exceeds cardMaxNum - 51, that
    /// is, until it reaches cardMaxNum - 50. Selection is then locked with state 0 and the
    /// TrashCard dialogue opens; TrashYes discards the chosen cards and TrashNo restarts the
    /// choice.
    /// </summary>
    IEnumerator SelectPlayer()
    {

        GameObject trash = GameObject.Find("Canvas/Panel/UI/TrashCard");
        int trashNum = cardMaxNum - 51;
        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            child.GetComponent<CardData>().SetState(1);
        }

        // One frame passes before the first count.
        yield return 0;

        while (true)
        {
            int selectNum = 0;

            foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
            {
                if (child.GetComponent<CardData>().GetSelect())
                {
                    selectNum++;
                }
            }

            if (selectNum > trashNum)
            {
                break;
            }

            yield return 0;
        }

        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            child.GetComponent<CardData>().SetState(0);
        }
        //「この手札です」

        yield return StartCoroutine(OpenDialogue(trash));
    }
    public void TrashYes()
    {
        // The dialog stays up while the cards go; a second tap starts no second discard.
        if (!isTrash)
        {
            isTrash = true;
            StartCoroutine(Trash());
        }
    }
    /// <summary>
    /// Runs each selected card's own Trash coroutine one after another, waiting for each to finish,
    /// then destroys the selected cards. The destroy loop yields a frame per child, and only after
    /// it ends are the remaining cards respaced and the talk resumed.
    /// </summary>
    IEnumerator Trash()
    {
        //捨てます
        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            if (child.GetComponent<CardData>().GetSelect())
            {
                Debug.Log("捨てます");
                yield return child.GetComponent<CardData>().StartCoroutine("Trash");
            }
        }

        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            if (child.GetComponent<CardData>().GetSelect())
            {
                Destroy(child.gameObject);
            }
            yield return 0;
        }

        CardPositionReset();
        SetDialogue(false);
        talk.SetActive(true);
        talk.GetComponent<TutorialTalk>().TalkBack();
        // Clearing the flag last means TrashYes can start another discard only after this one has
        // fully ended.
        isTrash = false;
    }
    /// <summary>
    /// Clears the current choice, makes every hand card selectable again, starts SelectPlayer
    /// afresh by name and closes the dialogue.
    /// </summary>
    public void TrashNo()
    {

        foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
        {
            child.GetComponent<CardData>().NotSelect();
            child.GetComponent<CardData>().SetState(1);
        }

        StartCoroutine("SelectPlayer");
        SetDialogue(false);
    }

    /// <summary>
    /// Shows the dialogue and waits frame by frame until isDialogue is cleared elsewhere, then
    /// hides it. Callers that yield on this coroutine resume only after that.
    /// </summary>
    IEnumerator OpenDialogue(GameObject dialogue)
    {
        isDialogue = true;
        dialogue.SetActive(true);

        while (isDialogue)
        {
            yield return 0;
        }

        dialogue.SetActive(false);
    }

    /// <summary>
    /// Fixed setup for tutorial 1 in place of bidding: seat 1 is Napoleon, Heart (3) is trump, the
    /// goal is 12, and seat 1 leads. adjutantNum starts equal to napoleonNum, so team checks made
    /// before the adjutant card appears cover Napoleon alone.
    /// </summary>
    void DataSet()
    {
        napoleonNum = 1;
        adjutantNum = napoleonNum;

        turnPlayer = napoleonNum;
        state = 1;
        trump = 3;
        napoleonGoalNum = 12;

        SetBackJack();

        Data d = new Data();
        gameData.SetNapoleon(d.GetCharacterName(characterID[napoleonNum]), 3, napoleonGoalNum);

        // Every line of this file, the first included, is one scripted human turn. Each
        // comma-separated entry is Suit_Rank_Label, so Spade_1_LabelX becomes suit 0, rank 1 and
        // label LabelX in that row. Unlike the deal file, suits here map to 0 to 3 rather than to
        // card-number bases.
        string getCardText = GetComponent<FileRead>().ResourcesRead("Text/TalkPart/TutorialPlayerCard1");
        string[] playCards = getCardText.Split('\n');
        tutorialSuit = new int[playCards.Length][];
        tutorialRank = new int[playCards.Length][];
        tutorialLabel = new string[playCards.Length][];
        for (int i = 0; i < playCards.Length; i++)
        {
            string[] playCard = playCards[i].Split(',');
            tutorialSuit[i] = new int[playCard.Length];
            tutorialRank[i] = new int[playCard.Length];
            tutorialLabel[i] = new string[playCard.Length];
            for (int j = 0; j < playCard.Length; j++)
            {
                string[] suitRank = playCard[j].Split('_');
                int num = 0;
                switch (suitRank[0])
                {
                    case "Spade":
                        num = 0;
                        break;
                    case "Club":
                        num = 1;
                        break;
                    case "Dia":
                        num = 2;
                        break;
                    case "Heart":
                        num = 3;
                        break;
                }
                tutorialSuit[i][j] = num;
                tutorialRank[i][j] = int.Parse(suitRank[1]);
                tutorialLabel[i][j] = suitRank[2];
            }
        }

        for (int i = 0; i < 5; i++)
        {
            if (napoleonNum == i)
            {
                characterData[i].SetPosition(1);
            }
            else
            {
                characterData[i].SetPosition(0);
            }
        }

        PlayerFrameSet();
    }


    /// <summary>
    /// Plays the ten tricks. Each trick asks the five seats in turn starting from turnPlayer,
    /// decides the winner with Judge, reveals the adjutant when the adjutant card is played, shows
    /// faces, then moves counting cards to the winner's pile. suit, rank and cardRank are indexed
    /// by seat, not by play order.
    /// </summary>
    IEnumerator MainManager()
    {

        bool isFound = false;
        GameObject feeling = GameObject.Find("Canvas/Panel/UI/Feeling");
        PlayerFrameSet();


        //ゲーム開始
        for (int i = 0; i < 10; i++)
        {

            //カード選択可能状態に変える
            for (int j = 1; j <= 5; j++)
            {
                // Every hand returns to state 0 before the trick starts.
                foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player" + j + "/HaveCard").transform)
                {
                    child.GetComponent<CardData>().SetState(0);
                }
            }

            yield return 0;

            //カードを選出する
            int[] suit = new int[5];
            int[] rank = new int[5];
            int[] cardRank = new int[5];

            for (int j = 0; j < 5; j++)
            {

                GameObject player = GameObject.Find("Canvas/Panel/CharacterData/Player" + (turnPlayer + 1) + "/HaveCard");

                if (player.transform.parent.name == "Player1")
                {
                    // In tutorial mode the talk takes over on the human's turn and the coroutine
                    // stops itself. Because mainCoroutine is the same enumerator object,
                    // MainCoroutineStart later continues it from this point instead of restarting
                    // at trick 0.
                    if (isTutorial)
                    {
                        talk.SetActive(true);
                        talk.GetComponent<TutorialTalk>().TalkBack();
                        StopCoroutine(mainCoroutine);
                    }

                    yield return 0;
                    // haveSuit records whether the hand holds the led suit, for the follow-suit
                    // test below.
                    bool haveSuit = false;
                    foreach (Transform child in player.transform)
                    {
                        if (nowSuit == child.GetComponent<CardData>().GetSuit())
                        {
                            haveSuit = true;
                        }
                    }

                    foreach (Transform child in player.transform)
                    {
                        // While the script still has a row for this turn (trick i shifted by
                        // handOffset), only the cards listed in that row become playable and the
                        // rest get NotSuit. Once the rows run out, the normal rule below applies.
                        if (tutorialSuit.Length > i + handOffset)
                        {
                            bool isPlay = false;
                            for (int k = 0; k < tutorialSuit[i + handOffset].Length; k++)
                            {
                                if (tutorialSuit[i + handOffset][k] == child.GetComponent<CardData>().GetSuit() &&
                                    tutorialRank[i + handOffset][k] == child.GetComponent<CardData>().GetRank())
                                {
                                    isPlay = true;
                                }
                            }
                            if (isPlay)
                            {
                                child.GetComponent<CardData>().SetState(1);
                            }
                            else
                            {
                                child.GetComponent<CardData>().NotSuit();
                            }
                        }
                        else
                        {
                            // Under the normal rule a card is playable when leading, when it
                            // matches the led suit, when the hand holds none of the led suit, or
                            // when its suit is 4.
                            if (j == 0 || nowSuit == child.GetComponent<CardData>().GetSuit() || (j != 0 && haveSuit == false) || child.GetComponent<CardData>().GetSuit() == 4)
                            {
                                child.GetComponent<CardData>().SetState(1);
                            }
                            else
                            {
                                child.GetComponent<CardData>().NotSuit();
                            }
                        }
                    }
                    // The human's play is detected when a card object named Card appears in
                    // Player1's played-card slot.
                    while (!GameObject.Find("Canvas/Panel/PlayerCard/Player1").transform.FindChild("Card"))
                    {

                        yield return 0;
                    }

                    // The script entry that matches the played card chooses the talk label to jump
                    // to; a card with no matching entry causes no jump.
                    if (tutorialSuit.Length > i + handOffset)
                    {
                        Transform card = GameObject.Find("Canvas/Panel/PlayerCard/Player1").transform.FindChild("Card");
                        for (int k = 0; k < tutorialSuit[i + handOffset].Length; k++)
                        {
                            if (tutorialSuit[i + handOffset][k] == card.GetComponent<CardData>().GetSuit() &&
                                tutorialRank[i + handOffset][k] == card.GetComponent<CardData>().GetRank())
                            {
                                talk.GetComponent<TutorialTalk>().LabelJump(tutorialLabel[i + handOffset][k], false);
                            }
                        }
                    }
                    // After the play, the whole hand is locked and deselected.
                    foreach (Transform child in GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard").transform)
                    {
                        child.GetComponent<CardData>().SetState(0);
                        child.GetComponent<CardData>().NotSelect();
                    }
                }
                else
                {
                    // A CPU seat always plays its first child card, so the deal order in the file
                    // decides the CPU plays; the break stops after that one card.
                    foreach (Transform child in player.transform)
                    {
                        yield return child.GetComponent<CardData>().StartCoroutine("PlayCard");
                        break;
                    }
                }

                CardData takeCard = GameObject.Find("Canvas/Panel/PlayerCard/Player" + (turnPlayer + 1)).transform.FindChild("Card").GetComponent<CardData>();

                // SetSiblingIndex(j) orders the played-card slots by play order.
                takeCard.transform.parent.SetSiblingIndex(j);

                suit[turnPlayer] = takeCard.GetSuit();
                rank[turnPlayer] = takeCard.GetRank();

                // The lead sets nowSuit for the whole trick, and a suit 4 lead makes trump the led
                // suit.
                if (j == 0)
                {
                    if (takeCard.GetSuit() == 4)
                    {
                        nowSuit = trump;
                    }
                    else
                    {
                        nowSuit = takeCard.GetSuit();
                    }
                }

                cardRank[turnPlayer] = takeCard.GetPower();

                // Seats advance from 0 to 4 and then wrap to 0.
                if (turnPlayer < 4)
                {
                    turnPlayer++;
                }
                else
                {
                    turnPlayer = 0;
                }
            }
            //一番強いカードを判定する
            int topRank = Judge(suit, rank, cardRank);

            //勝った人
            yield return StartCoroutine(Notice(victoryText));

            // Compares every seat's card with adjutantData, the adjutant's suit and rank. A match
            // by any seat other than Napoleon reveals the adjutant, marks that seat with position
            // 2 and sets isFound for the rest of the game.
            for (int j = 0; j < suit.Length; j++)
            {
                if (suit[j] == adjutantData[0] && rank[j] == adjutantData[1] && napoleonNum != j)
                {
                    adjutantNum = j;
                    GameObject adjutantFound = GameObject.Find("Canvas/Panel/UI/AdjutantFound");
                    adjutantFound.SetActive(true);
                    yield return adjutantFound.GetComponent<AdjutantFound>().StartCoroutine("Move");
                    characterData[adjutantNum].SetPosition(2);
                    isFound = true;

                    // The pair talk plays only when both characters are unlocked in DataManager.
                    // The adjutant's name is shown only if that character is unlocked, and ？？？
                    // otherwise.
                    if (DataManager.Instance.characterLock[characterID[napoleonNum]] && DataManager.Instance.characterLock[characterID[adjutantNum]])
                    {
                        int[] talkData = new int[3];
                        talkData[0] = characterID[napoleonNum];
                        talkData[1] = characterID[adjutantNum];
                        talkData[2] = 1;

                        yield return GameObject.Find("Canvas/Panel/Talk").GetComponent<GameTalk>().StartCoroutine("NapoleonTalk", talkData);
                    }

                    PlayerFrameSet();

                    Data d = new Data();
                    string adjutantName;
                    if (DataManager.Instance.characterLock[characterID[adjutantNum]])
                    {
                        adjutantName = d.GetCharacterName(characterID[adjutantNum]);
                    }
                    else
                    {
                        adjutantName = "？？？";
                    }
                    gameData.SetAdjutantName(adjutantName);
                }
            }

            // The winner gets face 3. Before the adjutant is found, the other seats get 2, except
            // that when a non-Napoleon seat wins, all non-Napoleon seats get 3. After the reveal,
            // a win by Napoleon's side gives that side 3 and the rest 2; a loss gives Napoleon and
            // the adjutant 1 and the rest 2. For example, Napoleon 1, adjutant 3 and winner 4 give
            // seats 1 and 3 face 1, seats 0 and 2 face 2, and seat 4 face 3.
            for (int j = 0; j < 5; j++)
            {
                int faceNum;
                if (topRank == j)
                {
                    faceNum = 3;
                }
                else
                {
                    faceNum = 2;
                    if (topRank != napoleonNum && j != napoleonNum)
                    {
                        faceNum = 3;
                    }
                    if (isFound)
                    {
                        if (topRank == adjutantNum || topRank == napoleonNum)
                        {
                            if (j == adjutantNum || j == napoleonNum)
                            {
                                faceNum = 3;
                            }
                            else
                            {
                                faceNum = 2;
                            }
                        }
                        else
                        {
                            if (j == adjutantNum || j == napoleonNum)
                            {
                                faceNum = 1;
                            }
                            else
                            {
                                faceNum = 2;
                            }
                        }
                    }
                }
                characterData[j].SetFace(faceNum);
            }
            //笑顔にする

            //数秒ストップ
            yield return new WaitForSeconds(1.0f);

            for (int j = 0; j < 5; j++)
            {
                characterData[j].SetFace(0);
            }

            //獲得行動
            turnPlayer = topRank;

            // The trick winner leads next. In tutorial mode the loop stops here again until the
            // talk resumes it.
            if (isTutorial)
            {
                talk.SetActive(true);
                talk.GetComponent<TutorialTalk>().TalkBack();
                StopCoroutine(mainCoroutine);
            }

            yield return 0;

            // Cards of rank 10 or above, or rank 1, move to the winner's GetCard pile at a
            // constant 15 units per second and are snapped into place within 0.5; every other card
            // is destroyed. Each new card sits haveCard * cardOffset to the right of the pile
            // origin, so the fourth card in the human's pile lands 0.3 along, because seat 0 uses
            // 0.1.
            for (int j = 1; j <= 5; j++)
            {
                GameObject playCard = GameObject.Find("Canvas/Panel/PlayerCard/Player" + j).transform.FindChild("Card").gameObject;
                if (playCard.GetComponent<CardData>().GetRank() >= 10 || playCard.GetComponent<CardData>().GetRank() == 1)
                {
                    AudioManager.Instance.PlaySE(6);

                    GameObject getCardPos = characterData[topRank].transform.FindChild("GetCard").gameObject;
                    int haveCard = getCardPos.transform.childCount;

                    float cardOffset = 0.05f;
                    float cardSpd = 15;

                    //自分の獲得した山は表示をずらす
                    if (topRank == 0)
                    {
                        cardOffset = 0.1f;
                    }

                    playCard.transform.localScale = new Vector3(0.5f, 0.5f, 1);

                    while (Vector3.Distance(playCard.transform.position, getCardPos.transform.position + Vector3.right * haveCard * cardOffset) > 0.5f)
                    {
                        playCard.transform.position += (getCardPos.transform.position + Vector3.right * haveCard * cardOffset - playCard.transform.position).normalized * cardSpd * Time.deltaTime;
                        yield return 0;
                    }
                    playCard.transform.SetParent(getCardPos.transform);
                    playCard.transform.position = getCardPos.transform.position + Vector3.right * haveCard * cardOffset;
                }
                else
                {
                    Destroy(playCard);
                }
            }

            int napoleonGetNum = 0;
            napoleonGetNum += characterData[napoleonNum].transform.FindChild("GetCard").childCount;
            if (isFound)
            {
                napoleonGetNum += characterData[adjutantNum].transform.FindChild("GetCard").childCount;
            }



            // Between tricks the human's hand is respaced and every seat's pile count text is
            // refreshed.
            CardPositionReset();
            PlayerHaveCardSet();
        }
        // After ten tricks, Result scores the game.
        StartCoroutine(Result());
        yield return 0;
    }

    /// <summary>
    /// Returns the seat with the highest cardRank power. The comparison is strict, so on equal
    /// power the lowest seat index wins. victoryText gives the reason: power up to 27 is labelled
    /// as the lead suit and above that as trump, then the Spade ace, the trump jack and the other
    /// jack of trump's colour override in that order. With Heart trump, a seat winning with Heart
    /// 11 gets 正ジャック.
    /// </summary>
    int Judge(int[] suit, int[] rank, int[] cardRank)
    {

        int maxNumber = 0;
        int maxNum = cardRank[0];
        for (int i = 1; i < cardRank.Length; i++)
        {
            if (cardRank[i] > maxNum)
            {
                maxNumber = i;
                maxNum = cardRank[i];
            }
        }
        if (maxNum <= 27)
        {
            victoryText = "台札";
        }
        else
        {
            victoryText = "切り札";
        }

        if (suit[maxNumber] == 0 && rank[maxNumber] == 1)
        {
            victoryText = "オールマイティ";
        }

        if (suit[maxNumber] == trump && rank[maxNumber] == 11)
        {
            victoryText = "正ジャック";
        }

        if (suit[maxNumber] == backJack && rank[maxNumber] == 11)
        {
            victoryText = "裏ジャック";
        }

        return maxNumber;
    }

    /// <summary>
    /// Napoleon's side is every seat equal to napoleonNum or adjutantNum, and their GetCard pile
    /// counts are summed against napoleonGoalNum. While adjutantNum still equals napoleonNum, that
    /// seat is counted once. For example, with a goal of 12, Napoleon holding 5 and the adjutant 7
    /// reach 12, which is a Napoleon win.
    /// </summary>
    IEnumerator Result()
    {
        int cardGetNum = 0;
        int[] haveCardNum = new int[5];
        bool isNapoleonVictory = false;

        Result result = GameObject.Find("Canvas/Panel/Result").GetComponent<Result>();

        for (int i = 0; i < 5; i++)
        {
            haveCardNum[i] = characterData[i].transform.FindChild("GetCard").childCount;

            if (i == napoleonNum || i == adjutantNum)
            {
                cardGetNum += haveCardNum[i];
            }
        }

        if (cardGetNum >= napoleonGoalNum)
        {
            isNapoleonVictory = true;
        }

        bool[] isNapoleon = new bool[5];
        for (int i = 0; i < isNapoleon.Length; i++)
        {
            if (i == adjutantNum || i == napoleonNum)
            {
                isNapoleon[i] = true;
            }
            else
            {
                isNapoleon[i] = false;
            }
        }

        result.SetCardNum(haveCardNum, isNapoleon);
        result.SetPlayerName(playerName, isNapoleon);

        // Waits for the result screen's coroutine before setting the faces.
        yield return result.StartCoroutine("Screen", isNapoleonVictory);

        GameObject feeling = GameObject.Find("Canvas/Panel/UI/Feeling");

        // Winners get face 3 and losers face 2, decided by side.
        for (int i = 0; i < 5; i++)
        {
            int faceNum;
            if (isNapoleonVictory)
            {
                if (i == napoleonNum || i == adjutantNum)
                {
                    faceNum = 3;
                }
                else
                {
                    faceNum = 2;
                }
            }
            else
            {
                if (i == napoleonNum || i == adjutantNum)
                {
                    faceNum = 2;
                }
                else
                {
                    faceNum = 3;
                }
            }
            characterData[i].SetFace(faceNum);
            //喜怒哀楽をさせる
        }
        talk.SetActive(true);
        // Ends the tutorial by jumping the talk to Label4.
        talk.GetComponent<TutorialTalk>().LabelJump("Label4", true);

        yield return 0;
    }

    /// <summary>
    /// Sets backJack to the other suit of trump's colour: Spade 0 pairs with Club 1, and Dia 2 with
    /// Heart 3. Any other trump value leaves backJack unchanged.
    /// </summary>
    void SetBackJack()
    {
        switch (trump)
        {
            case 0:
                backJack = 1;
                break;
            case 1:
                backJack = 0;
                break;
            case 2:
                backJack = 3;
                break;
            case 3:
                backJack = 2;
                break;
        }
    }

    /// <summary>
    /// Lays out Player1's hand in child order with the same formula as CardOut, so it must run
    /// after cards are added, removed or reordered.
    /// </summary>
    public void CardPositionReset()
    {
        GameObject player = GameObject.Find("Canvas/Panel/CharacterData/Player1/HaveCard");
        int i = 0;
        foreach (Transform child in player.transform)
        {
            float x = 0, y = 0;
            if (i >= 5)
            {
                x = cardPosOffset.x;
                y = cardPosOffset.y;
            }
            child.position = player.transform.position + new Vector3((i - x) * offset, y, 0);
            i++;
        }
    }

    /// <summary>
    /// Used both for the first start and to resume the loop after each tutorial stop.
    /// </summary>
    public void MainCoroutineStart()
    {
        StartCoroutine(mainCoroutine);
    }


    /// <summary>
    /// Moves the script row used by the human's later turns down by one.
    /// </summary>
    public void AddOffset()
    {
        ++handOffset;
    }
    public void SetisTutorial(bool b)
    {
        isTutorial = b;
    }

    /// <summary>
    /// Shows or hides the Adjutant UI panel.
    /// </summary>
    public void SetAdjutant(bool b)
    {
        GameObject.Find("Canvas/Panel/UI/Adjutant").SetActive(b);
    }

    /// <summary>
    /// Shows st in the notice banner and waits until SetStop(false) clears isStop.
    /// </summary>
    IEnumerator Notice(string st)
    {
        notice.SetActive(true);

        isStop = true;

        notice.transform.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text = st;
        while (isStop)
        {
            yield return 0;
        }

        notice.SetActive(false);
    }

    public void SetStop(bool b)
    {
        isStop = b;
    }

    /// <summary>
    /// Writes each seat's GetCard child count into that seat's GetCardText.
    /// </summary>
    void PlayerHaveCardSet()
    {
        for (int i = 0; i < 5; i++)
        {
            characterData[i].transform.FindChild("GetCardText").GetComponent<UnityEngine.UI.Text>().text = characterData[i].transform.FindChild("GetCard").childCount.ToString();
        }
    }
}

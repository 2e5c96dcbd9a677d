/*
 * Runs a scripted conversation scene. Start loads the story file named by DataManager into story,
 * and TextRead walks it through TalkSet. TalkSet runs "*:" commands for portraits, background,
 * stills, fades, waits, the title card, the tutorial jump and the end, and it turns a bracketed
 * line into the text AddBalloon types into a new balloon, one character per frame. Commands that
 * take time set isStop, and when their coroutine ends they clear it and pass the next line to
 * TalkSet themselves. OnClick only advances when neither isUpdate nor isStop is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TalkManager : MonoBehaviour {

    GameObject balloon;
    GameObject monologue;
    GameObject content;

    /// <summary>
    /// Lines of the loaded story file. nowLine indexes it and is moved on by TalkSet, the wait
    /// coroutines and AddBalloon, and TalkSet overwrites a dialogue line in place with its cleaned
    /// text.
    /// </summary>
    string[] story;
    int nowLine;
    char[] updateText;

    Image still;
    Text talkText;
    Image fade;

    /// <summary>
    /// Two portrait slots: index 0 for Left and 1 for Right. charaName keeps the short name last
    /// shown in each slot so that a Delete command can find it.
    /// </summary>
    Image[] characterImage=new Image[2];
    Image[] characterFace=new Image[2];
    string[] charaName = new string[2];

    /// <summary>
    /// A character command sets these, and the next balloon reads them: nextPos picks the slot,
    /// nextName and nextColor fill the name plate, and a nextName of "Monologue" picks the
    /// monologue prefab.
    /// </summary>
    int nextPos;
    string nextName = string.Empty;
    Color nextColor;
    /// <summary>
    /// isUpdate is true from the start of TextRead until AddBalloon has written the whole line.
    /// isStop is true while a fade, delete, wait, title card or skip holds the story.
    /// </summary>
    bool isUpdate = true;
    bool isStop;

    /// <summary>
    /// One row of floats per character ID, filled by ReadData. TalkSet uses [0] and [1] as the
    /// face's anchored x and y, and [2] as both its width and height.
    /// </summary>
    float[][] imageData;
    GameObject title;


    void Start()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.ResetBGM();
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(1);
        balloon = Resources.Load<GameObject>("Prefabs/MiddleTalkBalloon");
        monologue= Resources.Load<GameObject>("Prefabs/Monologue");
        content = GameObject.Find("Canvas/Panel/Scroll View/Viewport/Content");
        still = GameObject.Find("Canvas/Panel/Still").GetComponent<Image>();
        title = GameObject.Find("Canvas/Panel/Title");
        // The fade overlay is optional. When present it starts opaque black, so the scene stays
        // covered until a FadeIn command clears it.
        if (GameObject.Find("Canvas/Panel/Fade")!=null)
        {
            fade = GameObject.Find("Canvas/Panel/Fade").GetComponent<Image>();
            fade.color = Color.black;
        }

        for (int i = 0; i < characterImage.Length; i++)
        {
            // A missing slot object leaves its entries null, and the portraits that are found
            // start fully transparent.
            if (GameObject.Find("Canvas/Panel/Character/Character"+(i+1))!=null)
            {
                characterImage[i] = GameObject.Find("Canvas/Panel/Character/Character" + (i + 1)).GetComponent<Image>();
                characterFace[i] = characterImage[i].transform.FindChild("Face").GetComponent<Image>();
                characterImage[i].color = Color.clear;
                characterFace[i].color = Color.clear;
            }
        }

        // Returning from a tutorial resumes at the line saved by the Tutorial command, and the
        // saved values are cleared so they are used only once.
        if (SingletonMonoBehaviour<DataManager>.Instance.isTutorial)
        {
            this.nowLine = SingletonMonoBehaviour<DataManager>.Instance.nowTalkLine;
            SingletonMonoBehaviour<DataManager>.Instance.isTutorial = false;
            SingletonMonoBehaviour<DataManager>.Instance.nowTalkLine = 0;
        }

        // ReadData must run before SetStory, because SetStory starts TextRead, whose first TalkSet
        // call can already look up imageData for a character command.
        ReadData();

        SetStory(SingletonMonoBehaviour<DataManager>.Instance.storyName);

    }

    //演出に必要な画像周りの設定を記録したファイルを読み込み
    void ReadData()
    {
        Data data = new Data();
        this.imageData = new float[data.GetCharacterNum()][];
        string[] dataText = GetComponent<FileRead>().ResourcesRead("Text/TalkPart/FacePos").Split('\n');

        // Row 0 of FacePos is skipped, and data row i goes to imageData[i - 1] with its first
        // column dropped, so the rows must follow the order of GetCharacterID. For example, a row
        // "X,10,-5,80" becomes {10, -5, 80}.
        for (int i = 1; i < dataText.Length; i++)
        {
            string[] data2 = dataText[i].Split(',');
            float[] data3 = new float[data2.Length - 1];
            this.imageData[i - 1]= new float[data2.Length - 1];
            for (int j = 1; j < data2.Length; j++)
            {
                data3[j - 1] = float.Parse(data2[j]);
            }
            this.imageData[i - 1]=data3;
        }
    }



    //テキストフィールド描画
    IEnumerator TextRead()
    {
        this.isUpdate = true;
        bool isLoop = false;
        
        // While a command holds isStop the loop waits, and after any wait it runs TalkSet again on
        // story[nowLine], which the finished command or CloseTitle has moved on. A dialogue line
        // already stripped of its brackets passes through that second call unchanged.
        do
        {
            isLoop = false;
            this.TalkSet(story[nowLine]);
            while (this.isStop)
            {
                isLoop = true;
                yield return 0;
            }
            yield return 0;
        } while (isLoop);

        // Reached only once no wait is pending, so the balloon shows the line TalkSet last
        // prepared.
        StartCoroutine("AddBalloon");
        yield return 0;
    }

    /// <summary>
    /// Static, so this guard is shared by every TalkManager. The finally block clears it once
    /// typing ends.
    /// </summary>
    static bool isAdd = false;

    //吹き出しを追加して、その行を一文字ずつ表示する
    IEnumerator AddBalloon()
    {
        // isAdd keeps a line from being added twice while its balloon is still being written.
        if (isAdd)
        {
            yield break;
        }
        isAdd = true;
        try
        {
            GameObject obj = Instantiate(nextName == "Monologue" ? monologue : balloon);
            obj.transform.SetParent(content.transform, false);
            // The newest balloon goes first, where OnClick scrolls the log to.
            obj.transform.SetSiblingIndex(0);
            // A monologue has no name plate.
            if (obj.transform.FindChild("Name") != null)
            {
                Text nameText = obj.transform.FindChild("Name").GetComponent<Text>();
                nameText.text = nextName;
                nameText.color = nextColor;
            }
            Text lineText = obj.transform.FindChild("Text").GetComponent<Text>();
            lineText.text = string.Empty;
            // Each frame adds one character, so a 20-character line takes 20 frames. nowLine moves
            // on only after the last character, and isUpdate = false then lets OnClick continue.
            updateText = story[nowLine].ToCharArray();
            for (int i = 0; i < updateText.Length; i++)
            {
                lineText.text += updateText[i];
                yield return 0;
            }
            nowLine++;
            isUpdate = false;
        }
        finally
        {
            isAdd = false;
        }
    }



    //立ち絵などを含めたストーリーの進行を設定する
    void TalkSet(string st)
    {
        // Putting a comma before each closing parenthesis makes Split(',') leave the last argument
        // bare. For example, "*:Wait(2)" becomes "*:Wait(2,)", Substring(7) gives "2,)", and
        // str[0] is "2". Each Substring count is the length of its command prefix including the
        // opening parenthesis.
        st = st.Replace(")", ",)");

        // A one-character line carries nothing, so the next line is handled instead.
        if (st.Length == 1)
        {
            TalkSet(story[++nowLine]);
        }
        else if (st.StartsWith("*:"))
        {
            // Instant commands (BG, Still, LogClear, Monologue and character) call TalkSet on the
            // next line themselves, so a run of them stops at the first dialogue line or waiting
            // command. Delete, the fades, Wait, Tutorial and Title instead set isStop and continue
            // later.
            if (st.StartsWith("*:Delete"))
            {
                st = st.Substring(9);
                string[] str = st.Split(',');

                // "All" fades both slots together.
                if (str[0] == "All")
                {
                    StartCoroutine(CharacterDelete(-1));
                }
                else
                {
                    // Both str[0] and str[1] are compared, so a non-All delete needs two names
                    // before ")". Both characters named on stage are faded by one delete (-1),
                    // so the next line is read once.
                    int target = -2;
                    for (int i = 0; i < charaName.Length; i++)
                    {
                        for (int num = 0; num < 2; num++)
                        {
                            if (str[num] == charaName[i])
                            {
                                target = (target == -2 || target == i) ? i : -1;
                            }
                        }
                    }
                    // A name that matches neither slot leaves target at -2, so no fade starts and
                    // isStop is not touched.
                    if (target != -2)
                    {
                        StartCoroutine(CharacterDelete(target));
                    }
                }
            }
            else if (st.StartsWith("*:Fade"))
            {
                if (st.StartsWith("*:FadeIn"))
                {
                    st = st.Substring(9);
                    string[] str = st.Split(',');
                    StartCoroutine(FadeIn(float.Parse(str[0])));
                }
                else if (st.StartsWith("*:FadeOut"))
                {
                    st = st.Substring(10);
                    string[] str = st.Split(',');
                    StartCoroutine(FadeOut(float.Parse(str[0])));
                }
            }
            else if (st.StartsWith("*:BG"))
            {
                st = st.Substring(5);
                string[] str = st.Split(',');
                GameObject.Find("BackGround").GetComponent<Image>().sprite= Resources.Load<Sprite>("Image/Talk/BG/" + str[0]);
                TalkSet(story[++nowLine]);
            }
            else if (st.StartsWith("*:Still"))
            {
                if (st.StartsWith("*:Still_Delete"))
                {
                    still.gameObject.SetActive(false);
                }
                else
                {
                    st = st.Substring(8);
                    string[] str = st.Split(',');
                    still.gameObject.SetActive(true);
                    still.sprite = Resources.Load<Sprite>("Image/Talk/Still/" + str[0]);
                }
                TalkSet(story[++nowLine]);
            }
            else if (st.StartsWith("*:Tutorial"))
            {
                st = st.Substring(11);
                string[] str = st.Split(',');

                SingletonMonoBehaviour<DataManager>.Instance.tutorialNum = int.Parse(str[0]);
                SingletonMonoBehaviour<DataManager>.Instance.nowTalkLine = nowLine + 1;
                SingletonMonoBehaviour<SceneJump>.Instance.LoadScene("Tutorial");
                // Wait keeps isStop set for five seconds while the Tutorial scene loads, so no
                // click advances the story meanwhile. nowTalkLine holds the line after this
                // command for Start to resume at.
                StartCoroutine(Wait(5));
                
            }
            else if (st.StartsWith("*:LogClear"))
            {
                // Removes every balloon from the log.
                foreach (Transform t in GameObject.Find("Canvas/Panel/Scroll View/Viewport/Content").transform)
                {
                    Destroy(t.gameObject);
                }
                TalkSet(story[++nowLine]);
            }
            else if (st.StartsWith("*:Wait"))
            {
                st = st.Substring(7);
                string[] str = st.Split(',');
                StartCoroutine(Wait(float.Parse(str[0])));
            }
            else if (st.StartsWith("*:Title"))
            {
                st = st.Substring(8);
                string[] str = st.Split(',');
                title.SetActive(true);
                title.transform.FindChild("BG/Text").GetComponent<Text>().text = str[0];
                // Advanced here because the waiting TextRead reads story[nowLine] again once
                // CloseTitle lets it go on, without passing through another command.
                nowLine++;
                isStop = true;
            }
            else if (st.StartsWith("*:End"))
            {
                // End goes through Skip, so a later Tutorial command still runs before the scene
                // ends.
                Skip();
            }
            else if (st.StartsWith("*:Monologue"))
            {
                nextName = "Monologue";
                TalkSet(story[++nowLine]);
            }
            else
            {
                // For a character command, the text after its first three characters splits into
                // name, expression and side. With str = {name, "Smile", "Left", ")"}, the portrait
                // goes to slot 0 and face sprite 1 is used.
                st = st.Substring(3);
                string[] str = st.Split(',');
                // A side other than Left or Right keeps the slot chosen by the previous character
                // command.
                if (str[2] == "Left")
                {
                    nextPos = 0;
                }
                else if (str[2] == "Right")
                {
                    nextPos = 1;
                }

                
                characterImage[nextPos].color = Color.white;
                characterFace[nextPos].color = Color.white;
                charaName[nextPos] = str[0];

                characterImage[nextPos].sprite = Resources.Load<Sprite>("Image/Talk/Character/Body/" + str[0]);

                int num = 0;

                // An expression not listed here falls back to 0. The number indexes the sprites
                // loaded from the character's Face folder.
                switch (str[1])
                {
                    case "Neutral":
                        num = 0;
                        break;
                    case "Smile":
                        num = 1;
                        break;
                    case "Angry":
                        num = 2;
                        break;
                    case "Surprise":
                        num = 3;
                        break;
                    case "Amaze":
                        num = 4;
                        break;
                }
                
                Sprite[] sprites = Resources.LoadAll<Sprite>("Image/Talk/Character/Face/" + str[0]);
                characterFace[nextPos].sprite = sprites[num];
                Data data = new Data();
                // The face's size and position come from that character's imageData row.
                characterFace[nextPos].GetComponent<RectTransform>().sizeDelta = new Vector2(imageData[data.GetCharacterID(str[0])][2], imageData[data.GetCharacterID(str[0])][2]);
                characterFace[nextPos].GetComponent<RectTransform>().anchoredPosition = new Vector3(imageData[data.GetCharacterID(str[0])][0], imageData[data.GetCharacterID(str[0])][1], 0);
                // The name plate shows the full name, while charaName keeps the short name used by
                // Delete.
                nextName = data.GetFullName(data.GetCharacterID(str[0]));
                nextColor = data.GetCharacterColor(data.GetCharacterID(str[0]));

                TalkSet(story[++nowLine]);
            }
        }
        else if (st.StartsWith("「"))
        {
            // For dialogue, the last character of the line is dropped first, then the outer 「 and
            // 」, so "「Hi」x" becomes "Hi". A line that does not end in 」 after the first drop is
            // joined to the next line by a newline and nowLine moves to that line, so two story
            // lines become one balloon; the result replaces story[nowLine] for AddBalloon.
            string storyLine = st;
            storyLine = storyLine.Remove(storyLine.Length - 1);
            if (!storyLine.EndsWith("」"))
            {
                st = story[++nowLine];
                st = st.Remove(st.Length - 1);
                storyLine = storyLine + "\n" + st;
            }
            storyLine = storyLine.Remove(0, 1);
            storyLine = storyLine.Remove(storyLine.Length - 1);

            story[nowLine] = storyLine;
        }
    }



    //どのストーリーを表示するのか
    void SetStory(string name)
    {
        string datFile = GetComponent<FileRead>().ResourcesRead("Text/TalkPart/" + name);
        // Lines are split on '\n' only. TextRead then starts at nowLine, which is 0 unless Start
        // resumed from a tutorial.
        story = datFile.Split('\n');
        StartCoroutine(TextRead());
    }



    public void OnClick()
    {
        // Clicks are ignored while a balloon is being typed or a command holds isStop. Past the
        // last line, a click ends the story through Skip.
        if (!isUpdate&&!isStop)
        {
            if (nowLine < story.Length)
            {
                // A value of 1 scrolls the log to its top, where AddBalloon puts the newest
                // balloon.
                GameObject.Find("Canvas/Panel/Scroll View/Scrollbar Vertical").GetComponent<Scrollbar>().value = 1;
                StartCoroutine(TextRead());
            }
            else
            {
                Skip();
            }
        }
    }

    /// <summary>
    /// num is a slot index, or -1 to fade both slots.
    /// </summary>
    IEnumerator CharacterDelete(int num)
    {
        this.isStop = true;
        
        float alpha = 1;

        if (num != -1)
        {
            while (alpha > 0)
            {
                characterImage[num].color = new Color(1, 1, 1, alpha);
                characterFace[num].color = new Color(1, 1, 1, alpha);
                // Alpha drops by twice the frame time, so the fade lasts about half a second, for
                // example 30 frames at 60 fps.
                alpha -= Time.deltaTime * 2;
                yield return 0;
            }
            characterImage[num].color = Color.clear;
            characterFace[num].color = Color.clear;
        }
        else
        {
            alpha = 1;
            while (alpha > 0)
            {
                for (int i = 0; i < characterImage.Length; i++)
                {
                    characterImage[i].color = new Color(1, 1, 1, alpha);
                    characterFace[i].color = new Color(1, 1, 1, alpha);
                }
                alpha -= Time.deltaTime * 2;
                yield return 0;
            }
            for (int i = 0; i < characterImage.Length; i++)
            {
                characterImage[i].color = Color.clear;
                characterFace[i].color = Color.clear;
            }
        }

        // isStop is cleared before the next line goes straight to TalkSet, so that line can start
        // another waiting command of its own.
        this.isStop = false;
        TalkSet(story[++nowLine]);
        yield return 0;
    }
    IEnumerator FadeOut(float speed)
    {
        this.isStop = true;
        float alpha = 0;

        while (alpha < 1)
        {
            // speed is in alpha per second, so FadeOut(2) darkens the screen in half a second. The
            // final assignment then makes the overlay exactly opaque.
            alpha += Time.deltaTime * speed;
            this.fade.color = new Color(0, 0, 0, alpha);
            yield return 0;
        }
        fade.color = Color.black;
        this.isStop = false;
        TalkSet(story[++nowLine]);
        yield return 0;
    }
    IEnumerator FadeIn(float speed)
    {
        this.isStop = true;
        float alpha = 1;

        while (alpha > 0)
        {
            // Same timing as FadeOut, but it ends with the overlay fully clear.
            alpha -= Time.deltaTime * speed;
            this.fade.color = new Color(0, 0, 0, alpha);
            yield return 0;
        }
        fade.color = Color.clear;
        this.isStop = false;
        TalkSet(story[++nowLine]);
        yield return 0;
    }

    public void Skip()
    {
        // isStop is left set, so OnClick does nothing from here on.
        this.isStop = true;

        // Only lines from nowLine onward are searched. The first Tutorial command found is run,
        // which leaves for the Tutorial scene with nowTalkLine set just after it; without one, the
        // scene named by storyEndName loads.
        for (int i = nowLine; i < story.Length; i++)
        {
            if (story[i].StartsWith("*:Tutorial"))
            {
                nowLine = i;
                TalkSet(story[nowLine]);
                return;
            }
        }


        SingletonMonoBehaviour<SceneJump>.Instance.LoadScene(SingletonMonoBehaviour<DataManager>.Instance.storyEndName);
    }
    IEnumerator Wait(float num)
    {
        // Holds the story for num seconds, then hands the next line to TalkSet.
        this.isStop = true;
        yield return new WaitForSeconds(num);
        this.isStop = false;
        TalkSet(story[++nowLine]);
        yield return 0;
    }

    /// <summary>
    /// Hidden by the title card's tap; nowLine was already moved past the title command, and the
    /// TextRead that waits on isStop reads that line.
    /// </summary>
    public void CloseTitle()
    {
        title.SetActive(false);
        this.isStop = false;
    }
}

/*
 * Runs the story select screen. Start resets the BGM when arriving from the Talk scene and then
 * plays it, greys out and disables locked story buttons, opens the collection, shows the next
 * unlock condition and shows a notice on the first visit. For stories from index 1 on, it then
 * hides the "New" badge unless the story is unlocked and unread. storyLock and readStory use the
 * same indices as Content's children, in order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StorySelect : MonoBehaviour
{
    private GameObject content;

    void Start()
    {
        if (SingletonMonoBehaviour<DataManager>.Instance.oldSceneName == "Talk")
        {
            SingletonMonoBehaviour<AudioManager>.Instance.ResetBGM();
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(1);

        content = GameObject.Find("Canvas/Panel/Scroll View/Viewport/Content");
        SetContent();
        SingletonMonoBehaviour<DataManager>.Instance.OpenCollection();
        SetNextStoryText();

        bool first = PlayerPrefsX.GetBool("FirstStorySelectPage", false);
        if (!first)
        {
            SingletonMonoBehaviour<DataManager>.Instance.InstantiateNotice("ここでは開放されている\nストーリーを\n読むことが出来ます。");
        }
        PlayerPrefsX.SetBool("FirstStorySelectPage", true);

        for (int i = 1; i < SingletonMonoBehaviour<DataManager>.Instance.readStory.Length; i++)
        {
            if((SingletonMonoBehaviour<DataManager>.Instance.readStory[i]
                && SingletonMonoBehaviour<DataManager>.Instance.storyLock[i])
                ||(SingletonMonoBehaviour<DataManager>.Instance.storyLock[i] == false))
            {
                // Story index i maps to the child named Story(i+1); for example, index 1 maps to
                // Story2.
                content.transform.FindChild("Story"+(i+1)+"/New").gameObject.SetActive(false);
            }
        }
    }

    private void SetContent()
    {
        int num = 0;
        foreach (Transform child in content.transform)
        {
            // A false storyLock entry means the story is locked: its button is greyed out and its
            // PointerUp triggers are removed, so tapping it does nothing.
            if (SingletonMonoBehaviour<DataManager>.Instance.storyLock[num] == false)
            {
                // The title becomes ??? only when the previous story is also locked, so the next
                // story to unlock keeps its title visible.
                if (SingletonMonoBehaviour<DataManager>.Instance.storyLock[num-1] == false)
                {
                    child.FindChild("Text").GetComponent<Text>().text = "???";
                }
                child.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerUp;

                EventTrigger evTri = child.GetComponent<EventTrigger>();
                evTri.triggers.RemoveAll(listener => listener.eventID == entry.eventID);
            }
            num++;
        }
    }

    public void SetNextStoryText()
    {
        string str = string.Empty;

        int i = 0;
        // i stops at the first locked index, or at the array length when every story is unlocked.
        // For example, storyLock {true, true, false, ...} gives i = 2, which selects the condition
        // about running for Napoleon.
        for (i = 0; i < SingletonMonoBehaviour<DataManager>.Instance.storyLock.Length; i++)
        {
            if (SingletonMonoBehaviour<DataManager>.Instance.storyLock[i] == false)
            {
                break;
            }
        }
        // Case 10 is the all-unlocked message, reached when every entry of a 10-entry storyLock is
        // true; any other i above 10 leaves str empty.
        switch (i)
        {
            case 0:
                str = "ゲーム開始";
                break;
            case 1:
                str = "次回解放条件\nゲームを\n１回やってみよう";
                break;
            case 2:
                str = "次回解放条件\nナポレオンに\n立候補してみよう";
                break;
            case 3:
                str = "次回解放条件\nゲームを\n計5回遊ぼう";
                break;
            case 4:
                str = "次回解放条件\nゲームで\n計5回勝とう";
                break;
            case 5:
                str = "次回解放条件\nゲームで\n計10回勝とう";
                break;
            case 6:
                str = "次回解放条件\nセイム2ありで\n10回遊ぼう";
                break;
            case 7:
                str = "次回解放条件\nジョーカーありで\n20回遊ぼう";
                break;
            case 8:
                str = "次回解放条件\nゲームで20回勝ち、\n5人のEDを見よう";
                break;
            case 9:
                str = "次回解放条件\nみんなのEDを見よう";
                break;
            case 10:
                str = "全てのストーリーを\n開放しました";
                break;
        }

        GameObject.Find("Canvas/Panel/SelectBackGround/Text").GetComponent<Text>().text = str;
    }
}

/*
 * Sets up a four-panel character cut-in. Start collects the child panels and reads face placement
 * rows from a resources text file. SetCharData gives each child its body sprite and first face
 * sprite, sizes and places the face from those rows, and darkens locked characters. Move waits one
 * second, slides even-index panels up and odd-index panels down for one second, then destroys the
 * object. SetCharData reads imageData, so it must run after Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartCutIn : MonoBehaviour {

    /// <summary>
    /// One row per character: entries 0 and 1 are the face's anchored x and y, and entry 2 is both
    /// its width and its height.
    /// </summary>
    private float[][] imageData;

    /// <summary>
    /// Start fills this in child order, so it holds up to four panels.
    /// </summary>
    private GameObject[] cutIn = new GameObject[4];
    private float speed = 7;

    private void Start()
    {
        int num = 0;
        foreach (Transform child in transform)
        {
            cutIn[num] = child.gameObject;
            num++;
        }
        ReadData();
    }

    private IEnumerator Move()
    {
        float moveTime = 0;
        yield return new WaitForSeconds(1);
        while (moveTime < 1)
        {
            for (int i = 0; i < 4; i++)
            {
                if (i % 2 == 0)
                {
                    cutIn[i].transform.position += Vector3.up * speed * Time.deltaTime;
                }
                else
                {
                    cutIn[i].transform.position += Vector3.down * speed * Time.deltaTime;
                }
            }
            moveTime += Time.deltaTime;
            yield return 0;
        }
        Destroy(gameObject);
    }

    public void SetCharData(int[] data)
    {
        // data[0] is skipped: child k takes its character index from data[k+1], so data needs one
        // more entry than there are children.
        int num = 1;
        Data dataScript = new Data();

        foreach (Transform child in transform)
        {
            child.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Main/GameTalk/" + dataScript.CharacterImage(data[num]));

            //表情
            Sprite[] faceSprite = Resources.LoadAll<Sprite>("Image/Talk/Character/Face/" + dataScript.CharacterImage(data[num]));
            GameObject faceObj = child.FindChild("Face").gameObject;
            faceObj.GetComponent<Image>().sprite = faceSprite[0];
            faceObj.GetComponent<RectTransform>().sizeDelta = new Vector2(imageData[data[num]][2], imageData[data[num]][2]);
            faceObj.GetComponent<RectTransform>().anchoredPosition = new Vector3(imageData[data[num]][0], imageData[data[num]][1], 0);

            // Character indices 0 to 2 are never darkened; higher indices are tinted dark grey
            // while their characterLock entry is false.
            if (data[num] > 2 && SingletonMonoBehaviour<DataManager>.Instance.characterLock[data[num]] == false)
            {
                child.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f, 1);
                faceObj.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f, 1);
            }

            num++;
        }
    }

    private void ReadData()
    {
        Data dataScript = new Data();
        imageData = new float[dataScript.GetCharacterNum()][];
        string[] split = GetComponent<FileRead>().ResourcesRead("Text/GamePart/CutInFacePos").Split('\n');
        // Row 0 is a header and column 0 a label, so row i becomes imageData[i-1] holding the
        // remaining columns as floats; for example, "a,12,-30,150" gives {12, -30, 150}.
        for (int i = 1; i < split.Length; i++)
        {
            string[] column = split[i].Split(',');
            float[] f = new float[column.Length - 1];

            imageData[i-1] = new float[column.Length - 1];
            for (int j = 1; j < column.Length; j++)
            {
                f[j-1] = float.Parse(column[j]);
            }
            imageData[i-1] = f;
        }
    }
}

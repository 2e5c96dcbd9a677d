/*
 * Keeps one instance alive across scene loads and changes scenes behind a black fade drawn in
 * OnGUI. LoadScene starts TransScene on the shared instance unless a change is already running or
 * the splash screen is showing. TransScene records the current scene name in DataManager, fades to
 * black over timeMax seconds, collects garbage, unloads unused assets, saves, hides the banner ad
 * if it exists, loads the new scene and fades back in. isJump blocks overlapping requests for the
 * whole transition, while ChangeScene loads at once without any of these steps.
 */
using UnityEngine;
using System.Collections;

public class SceneJump : SingletonMonoBehaviour<SceneJump>
{
    //秒数
    const float timeMax = 0.2f;
    //現在の時間
    private float fadeTime;
    //フェードイン、アウト
    private float alphaColor;
    public bool isJump;
    private Texture2D blackTexture;

    private AsyncOperation async;    // 読み込み状況格納

    /// <summary>
    /// A second copy destroys itself, so only the instance that Instance finds keeps running across
    /// loads.
    /// </summary>
    private void Awake()
    {
        if (this != SingletonMonoBehaviour<SceneJump>.Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        blackTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);
        blackTexture.SetPixel(0, 0, Color.white);
        blackTexture.Apply();
    }

    public void OnGUI()
    {
        // A black GUI.color makes the drawn texture black, and alphaColor sets how opaque it is.
        GUI.color = new Color(0.0f, 0.0f, 0.0f, alphaColor);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
    }

    // シーン切り替え
    public void ChangeScene(string st)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(st);
    }

    // シーン読み込み
    public void LoadScene(string st)
    {
        // 切り替え中でなく、スプラッシュでない時
        if (!SingletonMonoBehaviour<SceneJump>.Instance.isJump && !Application.isShowingSplashScreen)
        {
            // The coroutine is started on Instance by name so that it runs on the object that
            // persists across loads.
            SingletonMonoBehaviour<SceneJump>.Instance.StartCoroutine("TransScene", st);
        }
    }

    // シーン切り替え処理
    private IEnumerator TransScene(string st)
    {
        isJump = true;
        SingletonMonoBehaviour<DataManager>.Instance.oldSceneName = Application.loadedLevelName;
        alphaColor = 0.0f;
        fadeTime = 0.0f;
        while (fadeTime < timeMax)
        {
            alphaColor = Mathf.Lerp(0.0f, 1.0f, fadeTime / timeMax);
            fadeTime += Time.deltaTime;
            yield return 0;
        }

        System.GC.Collect();

        //不要なもの削除
        Resources.UnloadUnusedAssets();
        SingletonMonoBehaviour<DataManager>.Instance.Save();

        if (GameObject.Find("AdfurikunUtility"))
        {
            GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>().hideBannerAd(0);
        }

        // SceneManager.LoadScene finishes on the next frame, so the fade-in loop below plays over
        // the new scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(st);

        alphaColor = 1.0f;
        fadeTime = 0.0f;
        while (fadeTime < timeMax)
        {
            alphaColor = Mathf.Lerp(1.0f, 0.0f, fadeTime / timeMax);
            fadeTime += Time.deltaTime;
            yield return 0;
        }
        alphaColor = 0f;
        isJump = false;
    }
}

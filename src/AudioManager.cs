using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects; one instance is kept across scenes.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	AudioSource bgm;
	AudioSource se;

	void Awake()
	{
		if (this != Instance)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		bgm = gameObject.AddComponent<AudioSource>();
		bgm.loop = true;
		se = gameObject.AddComponent<AudioSource>();
	}

	//同じ曲が流れていればそのまま
	public void PlayBGM(int n)
	{
		string bgmName = ((BGM_NAME)n).ToString();
		if (bgm.isPlaying && bgm.clip != null && bgm.clip.name == bgmName)
		{
			return;
		}
		bgm.clip = Resources.Load<AudioClip>("Sound/BGM/" + bgmName);
		bgm.Play();
	}

	public void ResetBGM()
	{
		bgm.Stop();
	}

	public void PlaySE(int n)
	{
		se.PlayOneShot(Resources.Load<AudioClip>("Sound/SE/" + ((SE_NAME)n).ToString()));
	}
}

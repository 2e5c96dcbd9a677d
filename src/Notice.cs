using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notice popup that DataManager.InstantiateNotice makes; a tap closes it.
/// </summary>
public class Notice : MonoBehaviour
{
	public void SetNoticeText(string s)
	{
		transform.FindChild("Text").GetComponent<Text>().text = s;
	}

	public void OnClose()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(1);
		Destroy(gameObject);
	}
}

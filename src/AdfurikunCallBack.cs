using UnityEngine;

/// <summary>
/// Asks the ad plug-in on this object for a reward movie; when it has played, one movie of the
/// day is used and one vitality comes back.
/// </summary>
public class AdfurikunCallBack : MonoBehaviour
{
	public void PlayMovie()
	{
		GetComponent<AdfurikunMovieRewardUtility>().playMovieReward(MovieFinish);
	}

	void MovieFinish()
	{
		SingletonMonoBehaviour<DataManager>.Instance.SubMovieCount();
		SingletonMonoBehaviour<DataManager>.Instance.AddVitality();
	}
}

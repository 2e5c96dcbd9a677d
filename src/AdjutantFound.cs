using UnityEngine;
using System.Collections;

/// <summary>
/// 副官発見の表示 (UI/AdjutantFound): about a second, then hidden again.
/// </summary>
public class AdjutantFound : MonoBehaviour
{
	IEnumerator Move()
	{
		gameObject.SetActive(true);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(3);
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}

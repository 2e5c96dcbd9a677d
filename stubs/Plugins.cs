// Stand-ins for the outside plug-ins the scripts call: the Adfurikun banner and reward-movie ads
// (AdfurikunUtility, AdfurikunMovieRewardUtility), the IGAWorks Adbrix analytics
// (IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix), the Adjust SDK types (com.adjust.sdk) and the
// PlayerPrefsX prefs helper script. Nothing is shown or sent; what happens is kept for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The banner ads: keeps which banners are shown.
public class AdfurikunUtility : MonoBehaviour {
	readonly List<int> shown = new List<int>();

	public void showBannerAd(int id){
		if(!shown.Contains(id)){
			shown.Add(id);
		}
	}

	public void hideBannerAd(int id){
		shown.Remove(id);
	}

	public bool isShowingBanner(int id){
		return shown.Contains(id);
	}
}

// The reward movie: plays nothing and reports it finished at once; PlayCount counts the plays.
public class AdfurikunMovieRewardUtility : MonoBehaviour {
	public static int PlayCount;

	public void playMovieReward(Action finished){
		PlayCount++;
		if(finished != null){
			finished();
		}
	}
}

namespace IgaworksUnityAOS {

	public class IgaworksUnityPluginAOS {

		// Each call goes to Events as "firstTimeExperience:NAME" or "retention:NAME".
		public static class Adbrix {
			public static readonly List<string> Events = new List<string>();

			public static void firstTimeExperience(string name){
				Events.Add("firstTimeExperience:" + name);
			}

			public static void retention(string name){
				Events.Add("retention:" + name);
			}
		}
	}
}

namespace com.adjust.sdk {

	public class AdjustConfig {
	}

	public class AdjustEvent {
	}
}

// Bools and ints over PlayerPrefs ints (a bool is 1 or 0); arrays as a comma list in a string. A
// missing array gives size entries of the default; a shorter stored one is filled up to size.
public class PlayerPrefsX {
	public static bool GetBool(string key, bool defaultValue){
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value){
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue){
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value){
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue){
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value){
		PlayerPrefs.SetString(key, value);
	}

	public static bool[] GetBoolArray(string key, bool defaultValue, int size){
		int[] stored = GetIntArray(key, defaultValue ? 1 : 0, size);
		bool[] result = new bool[stored.Length];
		for(int i = 0; i < stored.Length; i++){
			result[i] = stored[i] != 0;
		}
		return result;
	}

	public static void SetBoolArray(string key, bool[] value){
		int[] ints = new int[value.Length];
		for(int i = 0; i < value.Length; i++){
			ints[i] = value[i] ? 1 : 0;
		}
		SetIntArray(key, ints);
	}

	public static int[] GetIntArray(string key, int defaultValue, int size){
		string text = PlayerPrefs.GetString(key, null);
		string[] parts = string.IsNullOrEmpty(text) ? new string[0] : text.Split(',');
		int[] result = new int[Math.Max(size, parts.Length)];
		for(int i = 0; i < result.Length; i++){
			int n;
			result[i] = i < parts.Length && int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : defaultValue;
		}
		return result;
	}

	public static void SetIntArray(string key, int[] value){
		string[] parts = new string[value.Length];
		for(int i = 0; i < value.Length; i++){
			parts[i] = value[i].ToString(CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join(",", parts));
	}
}

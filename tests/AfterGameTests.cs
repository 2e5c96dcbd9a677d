/*
 * Drives the game after a match through the Table helpers: a test seeds stored prefs through
 * PlayerPrefsX in a setup callback, then reaches the GameEnd buttons with Finish or boots at
 * Title. It taps UI paths and checks what is shown, the Data counters, the stored prefs and the
 * recorded Analytics events. The last two tests set the stored date either a day back or to today,
 * to show the daily reset and what it reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>
	/// After a game: playing again for one vitality, home, the reward movie, the cure item, and
	/// the daily reset.
	/// </summary>
	public class AfterGameTests : Table
	{
		/// <summary>
		/// Every GameEnd control path below starts with this prefix under the panel.
		/// </summary>
		const string end = panel + "UI/GameEnd/";

		// Resumes a saved last trick and plays it to the GameEnd buttons.
		void Finish(Action prefs)
		{
			ToGame(delegate
			{
				SavedLastTrick();
				// Today's date, so the daily reset leaves the counts as set.
				PlayerPrefsX.SetString("OldDateTime", DateTime.Now.ToString());
				// Runs last, so a test's own values replace any that SavedLastTrick or the date
				// line stored under the same key.
				prefs();
			});
			PlayUntil(Over);
			// Makes sure the match ended on the GameEnd buttons before any test taps them.
			Assert.True(Shown(end + "Button"));
		}

		[Fact]
		public void PlayingAgainSpendsOneVitalityAndKeepsTheOpponents()
		{
			Finish(delegate { });
			Assert.True(Data.napoleonWinCount == 1);
			Tap(end + "Button/Play");
			Assert.True(Shown(end + "GamePlay"));
			Tap(end + "GamePlay/No");
			Assert.False(Shown(end + "GamePlay"));
			Tap(end + "Button/Play");
			Tap(end + "GamePlay/Yes");
			// 2 after Yes means exactly one was spent from a full 3, and the stored Vitality key
			// checked below must match this in-memory count.
			Assert.Equal(2, Data.GetVitality());
			// The first five opponent IDs kept from the last game stay 0 to 4, and the wait that
			// follows (limit 3) needs Main loaded again with those same IDs.
			Assert.Equal(new int[] { 0, 1, 2, 3, 4 }, new List<int>(Data.oldCharaID).GetRange(0, 5).ToArray());
			Assert.True(Until(delegate { return Data.oldSceneName == "Main" && Manager.GetCharacterID() == Data.oldCharaID; }, 3));
			Wait(1);
			Assert.Equal("Image/Talk/Character/Face/Mutugi_0", Host.Find(panel + "Face/Player4").GetComponent<Image>().sprite.name);
			Assert.Equal(2, PlayerPrefsX.GetInt("Vitality", 0));
			PlayUntil(delegate { return Manager.GetState() == 1; });
			Tap(panel + "GameData/Pause");
			Assert.True(Shown(panel + "UI/Option"));
		}

		[Fact]
		public void HomeGoesBackToMenu()
		{
			Finish(delegate { });
			Tap(end + "Button/Home");
			Tap(end + "Home/No");
			Assert.False(Shown(end + "Home"));
			Tap(end + "Button/Home");
			Go(end + "Home/Yes", "Menu");
		}

		[Fact]
		public void WithNoVitalityTheRewardMovieGivesOneBack()
		{
			// With Vitality 0, Play opens VitalityLost instead of GamePlay; MovieCount is not set
			// here, so the panel shows 10/10 movies and the Video image is not Movie_7.
			Finish(delegate { PlayerPrefsX.SetInt("Vitality", 0); });
			Tap(end + "Button/Play");
			Assert.False(Shown(end + "GamePlay"));
			Assert.Equal("現在のプレイ数0/3", Text(end + "VitalityLost/PlayNum"));
			Assert.Equal("×0", Text(end + "VitalityLost/Item/Text"));
			Assert.Equal("10/10", Text(end + "VitalityLost/VideoPlayNum"));
			Assert.False(Shown(end + "VitalityLost/VideoPlayNum0"));
			Assert.NotEqual("Image/Movie_7", Host.Find(end + "VitalityLost/Video").GetComponent<Image>().sprite.name);
			// Watching one movie moves the count from 10 to 9, both in memory and in prefs, and
			// raises vitality from 0 to 1, which is enough for Play to reach GamePlay.
			Tap(end + "VitalityLost/Video");
			Assert.False(Shown(end + "VitalityLost"));
			Assert.Equal(9, Data.GetMovieCount());
			Assert.Equal(1, Data.GetVitality());
			Assert.Equal(9, PlayerPrefsX.GetInt("MovieCount", 0));
			Tap(end + "Button/Play");
			Assert.True(Shown(end + "GamePlay"));
		}

		[Fact]
		public void WithoutVitalityMoviesOrItemsNothingIsGiven()
		{
			Finish(delegate
			{
				PlayerPrefsX.SetInt("Vitality", 0);
				PlayerPrefsX.SetInt("MovieCount", 0);
			});
			Tap(end + "Button/Play");
			// With MovieCount 0 the Video button shows Movie_7, the count moves to VideoPlayNum0
			// as 0/10, and a tap leaves the panel open and vitality at 0.
			Assert.Equal("Image/Movie_7", Host.Find(end + "VitalityLost/Video").GetComponent<Image>().sprite.name);
			Assert.Equal("0/10", Text(end + "VitalityLost/VideoPlayNum0"));
			Assert.False(Shown(end + "VitalityLost/VideoPlayNum"));
			Tap(end + "VitalityLost/Video");
			Assert.True(Shown(end + "VitalityLost"));
			Assert.Equal(0, Data.GetVitality());
			Tap(end + "VitalityLost/UseItem");
			Assert.True(Shown(end + "BuyItem"));
			Assert.Equal("Main", Application.loadedLevelName);
			Tap(end + "BuyItem/Close");
			Assert.False(Shown(end + "BuyItem"));
			// Four additions from 0 end at 3: the fourth is not counted.
			Data.AddVitality();
			Data.AddVitality();
			Data.AddVitality();
			Data.AddVitality();
			Assert.Equal(3, Data.GetVitality());
		}

		[Fact]
		public void ACureItemRefillsVitalityAndStartsTheGame()
		{
			Finish(delegate
			{
				PlayerPrefsX.SetInt("Vitality", 0);
				PlayerPrefsX.SetInt("CureItem", 2);
			});
			Tap(end + "Button/Play");
			Assert.Equal("×2", Text(end + "VitalityLost/Item/Text"));
			// UseItem spends one item (2 to 1), writes it at once as CureItem=i:1 in the prefs
			// file, bumps itemUseCount and starts a game in Main.
			Tap(end + "VitalityLost/UseItem");
			Assert.Equal(1, Data.GetCureItemNum());
			Assert.Contains("CureItem=i:1", File.ReadAllText(Path.Combine(saveDir, "prefs.txt")));
			Assert.Equal(2, Data.GetVitality());
			Assert.Equal(1, Data.itemUseCount);
			Assert.True(Until(delegate { return Data.oldSceneName == "Main"; }, 3));
		}

		[Fact]
		public void ANewDayRefillsVitalityAndMoviesAndSendsTheDaysCounts()
		{
			Boot("Title", delegate
			{
				PlayerPrefsX.SetString("OldDateTime", DateTime.Now.AddDays(-1).ToString());
				PlayerPrefsX.SetInt("Vitality", 0);
				PlayerPrefsX.SetInt("MovieCount", 2);
				PlayerPrefsX.SetInt("DailyGameCount", 4);
				PlayerPrefsX.SetInt("DailyWinCount", 3);
				PlayerPrefsX.SetInt("ItemUseCount", 2);
			});
			Wait(0.1f);
			// The day-old date triggers the reset: vitality goes from 0 to 3, movies from 2 to 10,
			// and both the daily game count and ItemUseCount go to 0.
			Assert.Equal(3, Data.GetVitality());
			Assert.Equal(10, Data.GetMovieCount());
			Assert.Equal(0, Data.dailyGameCount);
			Assert.Equal(0, PlayerPrefsX.GetInt("ItemUseCount", -1));
			// The old day's counts are reported: ItemUseCount 2 is sent as UseItem item=2,
			// DailyGameCount 4 gives DailyGame4over true, and DailyWinCount 3 gives DailyWin4over
			// false.
			Assert.Contains(Analytics.Events, delegate (KeyValuePair<string, IDictionary<string, object>> e) { return e.Key == "UseItem" && (int)e.Value["item"] == 2; });
			Assert.Contains(Analytics.Events, delegate (KeyValuePair<string, IDictionary<string, object>> e) { return e.Key == "DailyGame4over" && (bool)e.Value["Count"]; });
			Assert.Contains(Analytics.Events, delegate (KeyValuePair<string, IDictionary<string, object>> e) { return e.Key == "DailyWin4over" && !(bool)e.Value["Count"]; });
		}

		[Fact]
		public void OnTheSameDayNothingIsReset()
		{
			Boot("Title", delegate
			{
				PlayerPrefsX.SetString("OldDateTime", DateTime.Now.ToString());
				PlayerPrefsX.SetInt("Vitality", 1);
				PlayerPrefsX.SetInt("MovieCount", 2);
				PlayerPrefsX.SetInt("DailyGameCount", 4);
			});
			Wait(0.1f);
			// With today's date, the stored Vitality 1, MovieCount 2 and DailyGameCount 4 are kept
			// as they are.
			Assert.Equal(1, Data.GetVitality());
			Assert.Equal(2, Data.GetMovieCount());
			Assert.Equal(4, Data.dailyGameCount);
			Assert.DoesNotContain(Analytics.Events, delegate (KeyValuePair<string, IDictionary<string, object>> e) { return e.Key == "UseItem"; });
		}
	}
}

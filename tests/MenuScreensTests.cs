/*
 * Plays the Title, Menu, Record and Rule scenes through Play's Boot, ToMenu, Go and Tap, as a
 * person would. Prefs are written before boot where a test needs earlier progress. Animation is
 * checked by sampling a value, waiting, and requiring a different value. Hidden controls are
 * checked through the host's "tap" reply, because Tap fails its assertion on them.
 */
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Title, Menu with its game tips, Record and Rule, played from the start.
	/// </summary>
	public class MenuScreensTests : Play
	{
		[Fact]
		public void TitleSplashesBlinksShowsCreditsAndBannerThenStartGoesToMenu()
		{
			Boot("Title");
			Assert.True(Shown("Canvas/Splash"));
			Assert.True(Host.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>().isShowingBanner(0));
			float alpha = Host.Find("Canvas/Panel/Start").GetComponent<Image>().color.a;
			Rect scroll = Host.Find("Canvas/Panel/BackGround").GetComponent<RawImage>().uvRect;
			string tap = Host.Find("Canvas/Panel/Start/Tap").GetComponent<Image>().sprite.name;
			// After 1.1 s the start button alpha, the background scroll and the tap sprite must
			// each have moved on. Only the change is checked, not a value.
			Wait(1.1f);
			Assert.NotEqual(alpha, Host.Find("Canvas/Panel/Start").GetComponent<Image>().color.a);
			Assert.NotEqual(scroll.x, Host.Find("Canvas/Panel/BackGround").GetComponent<RawImage>().uvRect.x);
			Assert.NotEqual(tap, Host.Find("Canvas/Panel/Start/Tap").GetComponent<Image>().sprite.name);
			Tap("Canvas/Panel/Credit");
			Assert.True(Shown("Canvas/Panel/CreditPopup"));
			Tap("Canvas/Panel/CreditPopup/Close");
			Assert.False(Shown("Canvas/Panel/CreditPopup"));
			Wait(5);
			// After the further wait the splash object is gone from the scene, not only hidden.
			Assert.Null(Host.Find("Canvas/Splash"));
			Go("Canvas/Panel/Start", "Menu");
			Assert.True(Shown("Canvas/Panel/Game"));
		}

		[Fact]
		public void MenuTipsPageThroughWithArrowsHiddenAtTheEnds()
		{
			ToMenu();
			Tap("Canvas/Panel/Tips");
			Wait(0.5f);
			Assert.Equal("1/4", Text("Canvas/Panel/GameTips/Page"));
			// Execute is called directly because Tap would fail on the "nothing to tap" reply for
			// the hidden left arrow on page 1.
			Assert.Equal("nothing to tap at Canvas/Panel/GameTips/Left", Host.Execute("tap Canvas/Panel/GameTips/Left"));
			string first = Text("Canvas/Panel/GameTips/Text");
			// Three Right taps move from page 1 to page 4 of 4.
			for (int i = 0; i < 3; i++)
			{
				Tap("Canvas/Panel/GameTips/Right");
			}
			Assert.Equal("4/4", Text("Canvas/Panel/GameTips/Page"));
			Assert.NotEqual(first, Text("Canvas/Panel/GameTips/Text"));
			Assert.Equal("nothing to tap at Canvas/Panel/GameTips/Right", Host.Execute("tap Canvas/Panel/GameTips/Right"));
			Tap("Canvas/Panel/GameTips/Left");
			Assert.Equal("3/4", Text("Canvas/Panel/GameTips/Page"));
			Tap("Canvas/Panel/GameTips/Close");
			Wait(0.5f);
			Assert.False(Shown("Canvas/Panel/GameTips"));
		}

		[Fact]
		public void RecordShowsTheSavedCountersAndItsNoticeOnlyOnce()
		{
			ToMenu(delegate
			{
				PlayerPrefs.SetInt("PlayCount", 4);
				PlayerPrefs.SetInt("LonelyWinCount", 1);
				PlayerPrefs.SetInt("GetCardCount", 37);
			});
			Go("Canvas/Panel/Record", "Record");
			Assert.Equal("4回", Text("Canvas/Panel/Play/PlayCount/Text"));
			Assert.Equal("1回", Text("Canvas/Panel/Lonely/LonelyNapoleonWinCount/Text"));
			// A counter with no saved value shows 0.
			Assert.Equal("0回", Text("Canvas/Panel/Force/ForceWinCount/Text"));
			Assert.Equal("37枚", Text("Canvas/Panel/GetCard/GetCardCount/Text"));
			Assert.Equal("ここでは戦績を確認できます。", Text("Canvas/Panel/Notice/Text"));
			Tap("Canvas/Panel/Notice");
			Wait(0.1f);
			// Tapping the notice removes it, so Find returns null.
			Assert.Null(Host.Find("Canvas/Panel/Notice"));
			Go("Canvas/Panel/Back", "Menu");
			Go("Canvas/Panel/Record", "Record");
			// On a second visit the notice does not come back.
			Assert.Null(Host.Find("Canvas/Panel/Notice"));
		}

		[Fact]
		public void RuleTogglesAnUnlockedRuleAndSavesIt()
		{
			// With this lock array, SameTwo is a rule the player can switch.
			ToMenu(delegate { PlayerPrefsX.SetBoolArray("LocalLock", new bool[] { true, false, false }); });
			Go("Canvas/Panel/Rule", "Rule");
			Assert.True(Host.Find("AdfurikunUtility").GetComponent<AdfurikunUtility>().isShowingBanner(0));
			// The mark's position is the visible on/off state, so it must move on a toggle and
			// return on the next one.
			Vector3 off = Host.Find("Canvas/Panel/BlackBoard/SameTwo/Mark").transform.localPosition;
			Tap("Canvas/Panel/BlackBoard/SameTwo");
			Assert.True(PlayerPrefsX.GetBool("SameTwo", false));
			Assert.True(Data.isSameTwo);
			Assert.NotEqual(off, Host.Find("Canvas/Panel/BlackBoard/SameTwo/Mark").transform.localPosition);
			Tap("Canvas/Panel/BlackBoard/SameTwo");
			Assert.False(PlayerPrefsX.GetBool("SameTwo", true));
			Assert.Equal(off, Host.Find("Canvas/Panel/BlackBoard/SameTwo/Mark").transform.localPosition);
			Tap("Canvas/Panel/BlackBoard/SameTwo/Tips");
			Wait(0.5f);
			Assert.StartsWith("場のカードが全て同じマーク", Text("Canvas/Panel/Tips/Frame/Text"));
		}

		[Fact]
		public void ALockedRuleDoesNotChangeAndItsTipsGiveTheHint()
		{
			ToMenu();
			Go("Canvas/Panel/Rule", "Rule");
			Assert.Equal("ストーリーを読み進めると、\nここでルール変更出来ます。", Text("Canvas/Panel/Notice/Text"));
			Tap("Canvas/Panel/Notice");
			Vector3 off = Host.Find("Canvas/Panel/BlackBoard/Joker/Mark").transform.localPosition;
			// A locked rule ignores the tap: the data flag, the saved pref and the mark all stay
			// as they were.
			Tap("Canvas/Panel/BlackBoard/Joker");
			Assert.False(Data.isJoker);
			Assert.False(PlayerPrefsX.GetBool("Joker", false));
			Assert.Equal(off, Host.Find("Canvas/Panel/BlackBoard/Joker/Mark").transform.localPosition);
			Tap("Canvas/Panel/BlackBoard/Joker/Tips");
			Wait(0.5f);
			Assert.Equal("7話を見ることで\nONにすることができます。", Text("Canvas/Panel/Tips/Frame/Text"));
			Tap("Canvas/Panel/Tips");
			Wait(0.5f);
			Assert.False(Shown("Canvas/Panel/Tips"));
			Go("Canvas/Panel/Back", "Menu");
			Go("Canvas/Panel/Rule", "Rule");
			// The locked-rule notice shows only on the first visit to Rule.
			Assert.Null(Host.Find("Canvas/Panel/Notice"));
		}
	}
}

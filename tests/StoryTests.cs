/*
 * Tests that drive the game's story screens by tapping objects by path and waiting on scene
 * changes, with PlayerPrefsX values set before the Menu loads and static Data fields read
 * afterwards. StoryTests covers which chapters StorySelect locks, reading a Talk scene line by
 * line, title cards, tutorial commands, Skip, and the order of unlock notices. EndingTests wins a
 * saved last trick and follows the ending jump.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Choosing a chapter, reading it, and the unlocks that StorySelect hands out.
	/// </summary>
	public class StoryTests : Play
	{
		// Taps through the story as a reader does, closing title cards, until done.
		void Read(Func<bool> done, Action each = null)
		{
			// The loop is capped at 80 taps with 1.5 s between them. done is checked before the
			// first tap, so a scene already finished is never tapped.
			for (int i = 0; i < 80 && !done(); i++)
			{
				// While a title card is up it takes the tap, and only tapping it closes it.
				// Otherwise the tap area moves to the next line.
				Host.Execute(Shown("Canvas/Panel/Title") ? "tap Canvas/Panel/Title" : "tap Canvas/Panel/TapArea");
				if (each != null)
				{
					// each runs right after a tap and before the wait, so it sees the log as that
					// tap left it.
					each();
				}
				Wait(1.5f);
			}
			Assert.True(done());
		}

		bool In(string scene)
		{
			return Application.loadedLevelName == scene;
		}

		[Fact]
		public void StorySelectLocksChaptersAndOpensAnUnlockedOne()
		{
			ToMenu();
			Go("Canvas/Panel/Story", "StorySelect");
			Assert.Equal("ここでは開放されている\nストーリーを\n読むことが出来ます。", Text("Canvas/Panel/Notice/Text"));
			Tap("Canvas/Panel/Notice");
			string content = "Canvas/Panel/Scroll View/Viewport/Content/";
			Assert.Equal("第2話", Text(content + "Story2/Text"));
			Assert.Equal("???", Text(content + "Story3/Text"));
			// A locked chapter shows "???" and a half-grey tint, and the host reports nothing
			// tappable there.
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), Host.Find(content + "Story3").GetComponent<Image>().color);
			Assert.Equal("nothing to tap at " + content + "Story3", Host.Execute("tap " + content + "Story3"));
			Assert.Equal("次回解放条件\nゲームを\n１回やってみよう", Text("Canvas/Panel/SelectBackGround/Text"));
			Assert.True(Shown(content + "Story1/New"));
			Assert.False(Shown(content + "Story2/New"));
			// Opening chapter 1 stores its story name, marks readStory[0] and sets Menu as the
			// scene to return to.
			Go(content + "Story1", "Talk");
			Assert.Equal("Story1", Data.storyName);
			Assert.True(Data.readStory[0]);
			Assert.Equal("Menu", Data.storyEndName);
		}

		[Fact]
		public void AStoryIsReadLineByLineAndEndsWhereItWasOpenedFrom()
		{
			// Three true CollectionTalk entries open chapters up to Story3 before the Menu loads.
			ToMenu(delegate { PlayerPrefsX.SetBoolArray("CollectionTalk", new bool[] { true, true, true, false, false, false, false, false, false, false }); });
			Go("Canvas/Panel/Story", "StorySelect");
			Assert.True(Shown("Canvas/Panel/Scroll View/Viewport/Content/Story3/New"));
			Go("Canvas/Panel/Scroll View/Viewport/Content/Story3", "Talk");
			Wait(3);
			Assert.Equal("Image/Talk/BG/clubroom", "Image/Talk/BG/" + Host.Find("BackGround").GetComponent<Image>().sprite.name);
			Assert.Equal(Color.clear, Host.Find("Canvas/Panel/Fade").GetComponent<Image>().color);
			string content = "Canvas/Panel/Scroll View/Viewport/Content";
			Assert.Equal("サンタ", new Data().GetCharacterName(2));
			Assert.Equal("番井三太", Text(content + "/MiddleTalkBalloon(Clone)/Name"));
			bool twoLines = false;
			Read(delegate { return In("Menu"); }, delegate
			{
				GameObject log = Host.Find(content);
				// The null check covers the tap after which Content is gone because Menu has
				// loaded.
				for (int i = 0; log != null && i < log.transform.childCount; i++)
				{
					// Because of |=, one balloon with a line break keeps the flag true.
					twoLines |= log.transform.GetChild(i).FindChild("Text").GetComponent<Text>().text.Contains("\n");
				}
			});
			Assert.True(twoLines);
			// ReadStory index 2 is Story3, now saved as read, so its New mark goes away.
			Assert.True(PlayerPrefsX.GetBoolArray("ReadStory", false, 10)[2]);
			Go("Canvas/Panel/Story", "StorySelect");
			Assert.False(Shown("Canvas/Panel/Scroll View/Viewport/Content/Story3/New"));
			Go("Canvas/Panel/Scroll View/Viewport/Content/Story3", "Talk");
			Tap("Canvas/Panel/Skip");
			// Skipping this chapter lands back on StorySelect, not Menu.
			Assert.True(Until(delegate { return In("StorySelect"); }, 3));
		}

		[Fact]
		public void ATitleCardWaitsForItsTapAndTheTutorialCommandLoadsTheTutorial()
		{
			ToMenu();
			Go("Canvas/Panel/Story", "StorySelect");
			Go("Canvas/Panel/Scroll View/Viewport/Content/Story1", "Talk");
			// Read stops as soon as the title card appears, so the card is still open.
			Read(delegate { return Shown("Canvas/Panel/Title"); });
			Assert.Equal("はじめてのナポレオン", Text("Canvas/Panel/Title/BG/Text"));
			// Two seconds later the scene is still Talk: the card waits for its tap.
			Wait(2);
			Assert.Equal("Talk", Application.loadedLevelName);
			Tap("Canvas/Panel/Title");
			Assert.True(Until(delegate { return In("Tutorial"); }, 3));
			Assert.Equal(1, Data.tutorialNum);
		}

		// Stories/TwoOnStage: Itiro and Misa are deleted by one command naming both, and a
		// title card is followed by a one-character line.
		[Fact]
		public void DeletingBothCharactersOrClosingATitleCardReadsTheNextLineOnce()
		{
			ToMenu();
			Go("Canvas/Panel/Story", "StorySelect");
			// Opened as a chapter opens its story.
			Data.SetStoryName("TwoOnStage");
			// The story name is set directly, so Talk is loaded without a chapter button.
			SingletonMonoBehaviour<SceneJump>.Instance.LoadScene("Talk");
			Assert.True(Until(delegate { return In("Talk"); }, 5));
			string[] log = new string[0];
			Read(delegate { return !In("Talk"); }, delegate
			{
				GameObject content = Host.Find("Canvas/Panel/Scroll View/Viewport/Content");
				if (content != null)
				{
					// log is rebuilt after every tap, so it keeps the last state before Talk
					// unloads.
					log = new string[content.transform.childCount];
					for (int i = 0; i < log.Length; i++)
					{
						log[i] = content.transform.GetChild(i).FindChild("Text").GetComponent<Text>().text;
					}
				}
			});
			// Child 0 is the newest line. Each line appears once, so neither the delete command
			// nor the title card read a line twice.
			Assert.Equal(new string[] { "ろくばんめ", "ごばんめ", "よ", "さんばんめ", "にばんめ", "いちばん" }, log);
		}

		[Fact]
		public void SkipStopsAtATutorialCommand()
		{
			ToMenu();
			Go("Canvas/Panel/Story", "StorySelect");
			Go("Canvas/Panel/Scroll View/Viewport/Content/Story1", "Talk");
			Wait(3);
			Tap("Canvas/Panel/Skip");
			Assert.True(Until(delegate { return In("Tutorial"); }, 3));
			Wait(0.5f);
			Assert.Equal(1, Data.tutorialNum);
			Assert.True(Data.isTutorial);
		}

		// One unlock a visit, in the chain's order.
		[Fact]
		public void UnlocksComeOneAVisitInOrder()
		{
			ToMenu(delegate
			{
				PlayerPrefsX.SetBool("HandicapGame", true);
				PlayerPrefsX.SetBool("HandicapNapoleonGame", true);
				PlayerPrefsX.SetBool("FirstStorySelectPage", true);
				// With only story 1 read and these flags set, the first visit shows an unlock
				// notice, not the intro notice.
				PlayerPrefsX.SetBoolArray("ReadStory", new bool[] { true, false, false, false, false, false, false, false, false, false });
			});
			string[] notices = {
				"ストーリーの2話が\n読めるようになりました。",
				"ストーリーの3話が\n読めるようになりました。",
				"ナポレオンに立候補\nできるようになりました。",
				"ローカルルール「セイム２」\nが追加されました。",
				"月原ミサのEDロックが\n解除されました。ミサが副官で\nナポレオン勝利した場合に\n見ることができます。",
			};
			for (int i = 0; i < notices.Length; i++)
			{
				// The reader reads each new chapter before the next visit.
				Data.readStory[1] = i >= 1;
				Data.readStory[2] = i >= 3;
				Go("Canvas/Panel/Story", "StorySelect");
				Assert.Equal(notices[i], Text("Canvas/Panel/Notice/Text"));
				Tap("Canvas/Panel/Notice");
				Assert.Null(Host.Find("Canvas/Panel/Notice"));
				Go("Canvas/Panel/Back", "Menu");
			}
			Assert.True(Data.storyLock[2]);
			Assert.True(Data.candidacyLock);
			Assert.True(PlayerPrefsX.GetBool("SameTwo", false));
			Assert.True(Data.characterLock[4]);
			Go("Canvas/Panel/Story", "StorySelect");
			// A sixth visit has nothing left to unlock, so no notice appears.
			Assert.Null(Host.Find("Canvas/Panel/Notice"));
			Assert.True(PlayerPrefsX.GetBoolArray("EDLock", false, 7)[1]);
		}
	}
}

namespace Tests
{
	public class EndingTests : Table
	{
		[Fact]
		public void AWinAsNapoleonOpensTheAdjutantsUnseenEnding()
		{
			ToGame(delegate
			{
				SavedLastTrick();
				// EDLock[1] is already true, so winning with Misa as adjutant offers EDJump
				// instead of the plain end button.
				PlayerPrefsX.SetBoolArray("EDLock", new bool[] { false, true, false, false, false, false, false });
			});
			PlayUntil(Over);
			Assert.True(Shown(panel + "UI/GameEnd/EDJump"));
			Assert.False(Shown(panel + "UI/GameEnd/Button"));
			Assert.True(PlayerPrefsX.GetBoolArray("TalkED", false, 7)[1]);
			Go(panel + "UI/GameEnd/EDJump", "Talk");
			Assert.Equal("MisaED", Data.storyName);
			// At most 60 taps are made. If Talk has not reached Menu by then, the assertion fails.
			for (int i = 0; i < 60 && Application.loadedLevelName == "Talk"; i++)
			{
				Host.Execute("tap Canvas/Panel/TapArea");
				Wait(1.5f);
			}
			Assert.Equal("Menu", Application.loadedLevelName);
		}
	}
}

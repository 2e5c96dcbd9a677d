using System;
using UnityEngine;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Both tutorials, from their story's *:Tutorial(n) through the scripted game and back.
	/// </summary>
	public class TutorialTests : Table
	{
		// The card the player prefers when more than one may be played.
		Func<CardData, bool> prefer = delegate { return false; };
		int trashNo;

		bool In(string scene)
		{
			return Application.loadedLevelName == scene;
		}

		// Taps what the tutorial waits for: notices, dialogs, the talk, then a card.
		bool AnswerTutorial()
		{
			string[] dialogs = { "UI/Notice", "UI/Candidacy/Candidacy", "UI/Adjutant/Decide" };
			foreach (string d in dialogs)
			{
				if (Shown(panel + d))
				{
					Tap(panel + d);
					return true;
				}
			}
			if (Shown(panel + "UI/TrashCard"))
			{
				Tap(panel + (trashNo-- > 0 ? "UI/TrashCard/No" : "UI/TrashCard/Yes"));
				Until(delegate { return !Shown(panel + "UI/TrashCard"); }, 5);
				return true;
			}
			if (Shown(panel + "Talk"))
			{
				Tap(panel + "Talk");
				return true;
			}
			CardData[] cards = Hand(1);
			int pick = Array.FindIndex(cards, delegate (CardData c) { return c.GetState() == CARDSTATE.SELECT && !c.GetSelect() && prefer(c); });
			if (pick < 0)
			{
				pick = Array.FindIndex(cards, delegate (CardData c) { return c.GetState() == CARDSTATE.SELECT && !c.GetSelect(); });
			}
			if (pick < 0)
			{
				return false;
			}
			Tap(hand + "/Card", pick);
			return true;
		}

		void PlayTutorial(Func<bool> done)
		{
			for (int i = 0; i < 20000 && !done(); i++)
			{
				if (!AnswerTutorial())
				{
					Wait(0.1f);
				}
			}
			Assert.True(done());
		}

		// Opens a chapter from StorySelect and skips to its tutorial command.
		void ToTutorial(string story, Action prefs = null)
		{
			ToMenu(prefs);
			Go("Canvas/Panel/Story", "StorySelect");
			Go("Canvas/Panel/Scroll View/Viewport/Content/" + story, "Talk");
			Wait(3);
			Tap("Canvas/Panel/Skip");
			Assert.True(Until(delegate { return In("Tutorial"); }, 3));
			Wait(0.5f);
		}

		// Back in the story at the line after the tutorial command, read to its end.
		void BackToTheStory(string line)
		{
			Assert.True(Until(delegate { return In("Talk"); }, 3));
			string balloon = "Canvas/Panel/Scroll View/Viewport/Content/MiddleTalkBalloon(Clone)/Text";
			Assert.True(Until(delegate { return Host.Find(balloon) != null && Text(balloon) == line; }, 5));
			Assert.False(Data.isTutorial);
			for (int i = 0; i < 40 && In("Talk"); i++)
			{
				Host.Execute("tap Canvas/Panel/TapArea");
				Wait(1.5f);
			}
			Assert.True(In("Menu"));
		}

		[Fact]
		public void TutorialOnePlaysItsScriptedTricksAndReturnsToTheStory()
		{
			ToTutorial("Story1");
			Assert.Equal(1, Manager.GetNapoleonNum());
			Assert.Equal(3, Manager.GetTrump());
			// The first listed card is the only one that can be played.
			PlayTutorial(delegate { return Array.Exists(Hand(1), delegate (CardData c) { return c.GetState() == CARDSTATE.SELECT; }); });
			CardData[] cards = Hand(1);
			int other = Array.FindIndex(cards, delegate (CardData c) { return !(c.GetSuit() == 0 && c.GetRank() == 10); });
			Assert.Equal(CARDSTATE.NONE, cards[other].GetState());
			Tap(hand + "/Card", other);
			Wait(0.5f);
			Assert.Null(Host.Find(panel + "PlayerCard/Player1/Card"));
			Assert.Equal(10, Hand(1).Length);
			// On the second trick the diamond 3 leads the talk to its own label.
			prefer = delegate (CardData c) { return c.GetSuit() == 2 && c.GetRank() == 3; };
			PlayTutorial(delegate { return In("Talk"); });
			Assert.Contains("この場もおれのものだ！", Log);
			Assert.Contains("おつかれさま！これで一通りの流れはおしまいだよ。", Log);
			BackToTheStory("おつかれさま！はじめてにしては上手だったよ。");
		}

		[Fact]
		public void TutorialTwoBidsNamesTheAdjutantDiscardsAndReturnsToTheStory()
		{
			ToTutorial("Story2", delegate { PlayerPrefsX.SetBoolArray("CollectionTalk", new bool[] { true, true, false, false, false, false, false, false, false, false }); });
			PlayTutorial(delegate { return Shown(panel + "UI/Candidacy"); });
			Assert.Equal("nothing to tap at " + panel + "UI/Candidacy/Suit3", Host.Execute("tap " + panel + "UI/Candidacy/Suit3"));
			Assert.Equal("スペード 13枚", Text(panel + "UI/Candidacy/Num"));
			Tap(panel + "UI/Candidacy/Down");
			Assert.Equal("スペード 13枚", Text(panel + "UI/Candidacy/Num"));
			PlayTutorial(delegate { return Shown(panel + "UI/Adjutant"); });
			Assert.Equal(0, Manager.GetNapoleonNum());
			Assert.Equal(14, Manager.GetNapoleonGoalNum());
			trashNo = 1;
			PlayTutorial(delegate { return Shown(panel + "UI/TrashCard"); });
			Assert.Equal(12, Hand(1).Length);
			// No: the selection starts over.
			Tap(panel + "UI/TrashCard/No");
			trashNo = 0;
			Assert.False(Shown(panel + "UI/TrashCard"));
			Assert.True(Array.TrueForAll(Hand(1), delegate (CardData c) { return !c.GetSelect() && c.GetState() == CARDSTATE.SELECT; }));
			// Yes tapped twice while the cards go: one discard, and the talk goes on from its next line.
			PlayTutorial(delegate { return Shown(panel + "UI/TrashCard"); });
			Tap(panel + "UI/TrashCard/Yes");
			Tap(panel + "UI/TrashCard/Yes");
			Assert.True(Until(delegate { return !Shown(panel + "UI/TrashCard"); }, 5));
			Wait(3);
			Assert.Equal(10, Hand(1).Length);
			Assert.True(Shown(panel + "Talk/OtherBalloon"));
			Assert.Equal("これで準備はおしまい！あとは普通に勝負するだけだよ。", Text(panel + "Talk/OtherBalloon/Text"));
			PlayTutorial(delegate { return In("Talk"); });
			BackToTheStory("立候補の仕方は覚えたようだな。");
		}
	}
}

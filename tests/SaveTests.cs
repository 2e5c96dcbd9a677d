/*
 * Covers saving and resuming a game through the host's "pause" command. Pausing writes
 * GameData.csv into the per-test save folder and sets the GameSave pref. The next ToGame with no
 * prefs loads it, then removes the file and clears the pref. Deal takes a text snapshot of every
 * pile and the game manager's state, so one comparison proves the whole table came back. The trick
 * test passes per-seat hands and the other save lines to Saved to start from chosen states in the
 * middle of a trick.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Example;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A game left during play is written to GameData.csv and comes back at the next start.
	/// </summary>
	public class SaveTests : Table
	{
		string SaveFile
		{
			get { return Path.Combine(saveDir, "GameData.csv"); }
		}

		// Each seat's hand and captured cards, sorted, and the table.
		string Deal()
		{
			string s = "";
			for (int p = 1; p <= 5; p++)
			{
				foreach (string pile in new string[] { "HaveCard", "GetCard" })
				{
					Transform t = Host.Find(panel + "CharacterData/Player" + p + "/" + pile).transform;
					// Each pile is sorted, so only its contents matter, not the order of child
					// objects.
					s += string.Join(",", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<CardData>()).Select(c => c.GetSuit() + "_" + c.GetRank()).OrderBy(x => x)) + "|";
				}
				GameObject played = Host.Find(panel + "PlayerCard/Player" + p + "/Card");
				// "-" marks a seat with no card on the table.
				s += played == null ? "-" : played.GetComponent<CardData>().GetSuit() + "_" + played.GetComponent<CardData>().GetRank();
				s += "\n";
			}
			int ns, nn, asuit, arank;
			Manager.GetNapoleonSelect(out ns, out nn, out asuit, out arank);
			return s + Manager.GetNapoleonNum() + " " + Manager.GetAdjutantNum() + " " + ns + " " + nn + " " + asuit + " " + arank + " " + Manager.GetTurn() + " " + Manager.GetTurnPlayer();
		}

		// Plays into the second trick until the player is to play, with a card already on the table.
		void PlayToTheSecondTrick()
		{
			PlayUntil(delegate
			{
				// Turn 1 or later with the player to play, so at least one trick has been
				// captured.
				return Manager.GetState() == 1 && Manager.GetTurn() >= 1 && Host.Find(panel + "UI/Notice").activeSelf == false
					&& Array.Exists(Hand(1), delegate (CardData c) { return c.GetState() == CARDSTATE.SELECT; });
			});
		}

		[Fact]
		public void AGameLeftDuringPlayIsResumedAtTheNextStartAndPlayedToTheEnd()
		{
			ToGame(Ordinary);
			PlayToTheSecondTrick();
			Host.Execute("pause");
			Assert.True(File.Exists(SaveFile));
			Assert.True(PlayerPrefsX.GetBool("GameSave", false));
			string before = Deal();
			Host.Execute("quit");

			// No prefs are written here, so the game starts from the file just saved.
			ToGame();
			Assert.True(Until(delegate { return Manager.GetState() == 1; }, 5));
			Assert.Equal(before, Deal());
			// Loading the save removes the file and clears GameSave, so a later start is not
			// resumed again.
			Assert.False(File.Exists(SaveFile));
			Assert.False(PlayerPrefsX.GetBool("GameSave", true));
			PlayUntil(Over);
			Assert.True(Shown(panel + "UI/GameEnd/Button"));
			Assert.Equal(1, PlayerPrefs.GetInt("PlayCount", 0));
		}

		string Card(string path)
		{
			GameObject card = Host.Find(path);
			return card == null ? null : card.GetComponent<CardData>().GetSuit() + "_" + card.GetComponent<CardData>().GetRank();
		}

		string Played(int player)
		{
			return Card(panel + "PlayerCard/Player" + player + "/Card");
		}

		[Fact]
		public void AGameLeftDuringATrickGoesOnWithTheNextSeatAndTheLeadersSuit()
		{
			// Player1 led and Player2's card is down, but the turn player had not moved on yet.
			string[] left = Enumerable.Range(0, 52).Select(n => n / 13 + "_" + (n % 13 + 1)).Except("0_2,0_9,1_2,1_3,1_4,1_5,1_6,1_7,1_10".Split(',')).ToArray();
			ToGame(delegate
			{
				// Positions with i%5 = (p+3)%5 give seats 1 and 2 eight cards each and seats 3 to
				// 5 nine each. Seats 1 and 2 already have a card on the table.
				Saved(Enumerable.Range(0, 5).Select(p => string.Join(",", left.Where((c, i) => i % 5 == (p + 3) % 5))).ToArray(),
					"Player1Get:,1_10\nPlayer2Get:\nPlayer3Get:\nPlayer4Get:\nPlayer5Get:\nFieldCard:,0_2,0_9,0_0,0_0,0_0\nNapoleon:,0,2\nNapoleonSelect:,3_13,2_1\nTurn:,1,1,False");
			});
			PlayUntil(delegate { return Enumerable.Range(1, 5).All(p => Played(p) != null); });
			Assert.Equal("0_2", Played(1));
			Assert.Equal("0_9", Played(2));
			// After each seat has played once, all five hold eight.
			Assert.All(Enumerable.Range(1, 5), p => Assert.Equal(8, Hand(p).Length));
			PlayUntil(Over);
			Assert.True(Shown(panel + "UI/GameEnd/Button"));
			Host.Execute("quit");

			// Player1 led the heart 2 and Player2 followed; Player3 holds the heart 9 and the spade 3.
			ToGame(delegate
			{
				// Hearts were led, and Player3 holds the heart 9 and the spade 3.
				Saved(new string[] { "2_4", "2_6", "3_9,0_3", "2_7,0_4", "2_8,0_5" },
					"Player1Get:,0_10,0_11,0_12,0_13,1_10,1_11,1_12,1_13,1_1,2_10,2_11,2_12,2_13\nPlayer2Get:,0_1,3_10,3_11,3_12\nPlayer3Get:,3_13\nPlayer4Get:\nPlayer5Get:,2_1,3_1\nFieldCard:,3_2,3_5,0_0,0_0,0_0\nNapoleon:,0,1\nNapoleonSelect:,0_13,0_1\nTurn:,8,2,True");
			});
			PlayUntil(delegate { return Played(3) != null; });
			// Player3 must follow hearts with the heart 9.
			Assert.Equal("3_9", Played(3));
			PlayUntil(Over);
			Host.Execute("quit");

			// The trick was over and its cards were on their way to Player4, who leads the last one.
			ToGame(delegate
			{
				Saved(new string[] { "2_4", "2_6", "2_9", "2_7", "2_8" },
					"Player1Get:,0_10,0_11,0_12,0_13,1_10,1_11,1_12,1_13,1_1,2_10,2_11,2_12,2_13\nPlayer2Get:,0_1,3_11,3_12\nPlayer3Get:,3_13\nPlayer4Get:\nPlayer5Get:,2_1,3_1\nFieldCard:,0_0,0_0,0_0,3_10,3_4\nNapoleon:,0,1\nNapoleonSelect:,0_13,0_1\nTurn:,8,3,True");
			});
			PlayUntil(delegate { return Enumerable.Range(1, 5).Any(p => Played(p) != null); });
			// Player4 leads the next trick from its only card.
			Assert.Equal("2_7", Played(4));
			// The heart 10 from the finished trick ends in Player4's captured pile.
			Assert.Equal("3_10", Card(panel + "CharacterData/Player4/GetCard/Card"));
			// Player5 has not played yet because Player4 leads the new trick.
			Assert.Null(Played(5));
			PlayUntil(Over);
		}

		[Fact]
		public void NothingIsSavedBeforeTrickPlay()
		{
			ToGame(Ordinary);
			PlayUntil(delegate { return Shown(panel + "UI/CardShuffle"); });
			Host.Execute("pause");
			// A pause before trick play writes no file and no GameSave flag.
			Assert.False(File.Exists(SaveFile));
			Assert.False(PlayerPrefsX.GetBool("GameSave", false));
		}

		[Fact]
		public void TheJokerIsSavedAsFourOneAndComesBack()
		{
			ToGame(delegate
			{
				Ordinary();
				PlayerPrefsX.SetBool("Joker", true);
			});
			PlayToTheSecondTrick();
			// Player3's first card becomes suit 4 rank 1, the Joker.
			Hand(3)[0].SetData(4, 1);
			Host.Execute("pause");
			Assert.Contains("Player3Have:,", File.ReadAllText(SaveFile));
			// The Joker must be written as 4_1 on the file's third line.
			Assert.Contains(",4_1", File.ReadAllLines(SaveFile)[2]);
			string before = Deal();

			ToGame();
			Assert.True(Until(delegate { return Manager.GetState() == 1; }, 5));
			// Loading a save with the Joker in it gives 53 cards.
			Assert.Equal(53, Manager.GetCardMaxNum());
			Assert.Equal(before, Deal());
			Assert.Contains(Hand(3), delegate (CardData c) { return c.GetSuit() == 4 && c.GetRank() == 1; });
		}
	}
}

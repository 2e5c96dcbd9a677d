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
					s += string.Join(",", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<CardData>()).Select(c => c.GetSuit() + "_" + c.GetRank()).OrderBy(x => x)) + "|";
				}
				GameObject played = Host.Find(panel + "PlayerCard/Player" + p + "/Card");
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

			ToGame();
			Assert.True(Until(delegate { return Manager.GetState() == 1; }, 5));
			Assert.Equal(before, Deal());
			Assert.False(File.Exists(SaveFile));
			Assert.False(PlayerPrefsX.GetBool("GameSave", true));
			PlayUntil(Over);
			Assert.True(Shown(panel + "UI/GameEnd/Button"));
			Assert.Equal(1, PlayerPrefs.GetInt("PlayCount", 0));
		}

		[Fact]
		public void NothingIsSavedBeforeTrickPlay()
		{
			ToGame(Ordinary);
			PlayUntil(delegate { return Shown(panel + "UI/CardShuffle"); });
			Host.Execute("pause");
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
			Hand(3)[0].SetData(4, 1);
			Host.Execute("pause");
			Assert.Contains("Player3Have:,", File.ReadAllText(SaveFile));
			Assert.Contains(",4_1", File.ReadAllLines(SaveFile)[2]);
			string before = Deal();

			ToGame();
			Assert.True(Until(delegate { return Manager.GetState() == 1; }, 5));
			Assert.Equal(53, Manager.GetCardMaxNum());
			Assert.Equal(before, Deal());
			Assert.Contains(Hand(3), delegate (CardData c) { return c.GetSuit() == 4 && c.GetRank() == 1; });
		}
	}
}

using System;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A player at the Main table: answers whatever the game waits for with taps.
	/// </summary>
	public abstract class Table : Play
	{
		protected const string panel = "Canvas/Panel/";
		protected const string hand = panel + "CharacterData/Player1/HaveCard";

		// How the player bids when the Candidacy dialog opens; pass when false.
		protected bool bid;

		protected GameManager Manager
		{
			get { return GameObject.Find("GameManager").GetComponent<GameManager>(); }
		}

		protected CardData[] Hand(int player)
		{
			Transform t = Host.Find(panel + "CharacterData/Player" + player + "/HaveCard").transform;
			CardData[] cards = new CardData[t.childCount];
			for (int i = 0; i < cards.Length; i++)
			{
				cards[i] = t.GetChild(i).GetComponent<CardData>();
			}
			return cards;
		}

		// Taps what the game waits for; false when it waits for nothing the player does.
		protected bool Answer()
		{
			string[] dialogs = { "UI/Notice", "LocalRule/OK", "UI/CardShuffle/No", "UI/Adjutant/Decide", "UI/TrashCard/Yes" };
			foreach (string d in dialogs)
			{
				if (Shown(panel + d))
				{
					Tap(panel + d);
					// The discard dialog stays up while the cards go; a player waits for it.
					Until(delegate { return !Shown(panel + d); }, 5);
					return true;
				}
			}
			if (Host.Find(panel + "Talk").GetComponent<Image>().enabled)
			{
				Tap(panel + "Talk");
				return true;
			}
			if (Shown(panel + "UI/Candidacy"))
			{
				Tap(panel + (bid ? "UI/Candidacy/Candidacy" : "UI/Candidacy/Pass"));
				return true;
			}
			CardData[] cards = Hand(1);
			for (int i = 0; i < cards.Length; i++)
			{
				if (cards[i].GetState() == CARDSTATE.SELECT && !cards[i].GetSelect())
				{
					Tap(hand + "/Card", i);
					return true;
				}
			}
			return false;
		}

		// Plays on until done, checking each turn of the player against the follow-suit rule.
		protected void PlayUntil(Func<bool> done, Action each = null)
		{
			for (int i = 0; i < 20000 && !done(); i++)
			{
				if (each != null)
				{
					each();
				}
				if (!Answer())
				{
					Wait(0.1f);
				}
			}
			Assert.True(done());
		}

		protected bool Over()
		{
			return Application.loadedLevelName != "Main" || Shown(panel + "UI/GameEnd/Button") || Shown(panel + "UI/GameEnd/EDJump");
		}

		// From Menu into a game.
		protected void ToGame(Action prefs = null)
		{
			ToMenu(prefs);
			Go("Canvas/Panel/Game", "Main");
		}

		// Story 3 read: the ordinary game, counted in the records.
		protected static void Ordinary()
		{
			PlayerPrefsX.SetBoolArray("ReadStory", new bool[] { true, true, true, false, false, false, false, false, false, false });
		}

		// A game left before its last trick, as GameSave writes it: the player napoleon with Misa
		// (seat 2) as the found adjutant; the player leads the spade A, so napoleon takes 17 of 13.
		// Unfound, the adjutant card is Santa's (seat 3) club 3, played in that trick.
		protected void SavedLastTrick(bool found = true)
		{
			Saved(new string[] { "0_1", "1_2", "1_3", "1_4", "1_5" },
				"Player1Get:,0_10,0_11,0_12,0_13,1_10,1_11,1_12,1_13,1_1,2_10,2_11,2_12,2_13\nPlayer2Get:,3_10,3_11,3_12\nPlayer3Get:,3_13\nPlayer4Get:\nPlayer5Get:,2_1,3_1\n" +
				"FieldCard:,0_0,0_0,0_0,0_0,0_0\n" + (found ? "Napoleon:,0,1\nNapoleonSelect:,0_13,3_12\nTurn:,9,0,True" : "Napoleon:,0,2\nNapoleonSelect:,0_13,1_3\nTurn:,9,0,False"));
		}

		// A game left during play, as GameSave writes it: seat N's hand (character N), then the rest.
		protected void Saved(string[] hands, string rest)
		{
			string save = "";
			for (int p = 0; p < 5; p++)
			{
				save += "Player" + (p + 1) + "Have:," + p + "," + hands[p] + "\n";
			}
			System.IO.File.WriteAllText(System.IO.Path.Combine(saveDir, "GameData.csv"), save + rest);
			Ordinary();
			PlayerPrefsX.SetBool("GameSave", true);
		}
	}
}

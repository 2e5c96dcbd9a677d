/*
 * Plays Napoleon through the host and checks both whole games and single rules against the game
 * manager. Helpers from Table start the game (ToGame), step it with PlayUntil, read hands and
 * expose Manager. Some tests play a full game and pass a check delegate that PlayUntil runs while
 * play goes on. Others stop at the shuffle screen, write over hands, or set the game manager's
 * private fields. They then call its private Judge or an EnemyAI directly. Trump and Judge reach
 * non-public members by name through reflection, so renaming "trump", "nowSuit", "SetBackJack",
 * "Judge" or "victoryText" fails only when the tests run.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Tests
{
	/// <summary>
	/// One game of Napoleon from Menu to the result, and the rules it rests on.
	/// </summary>
	public class GameTests : Table
	{
		[Fact]
		public void AGameFromMenuToTheResultSavesTheRecords()
		{
			ToGame(Ordinary);
			bool checkedDiscard = false;
			bool cutIn = false;
			// The delegate is checked while play goes on, so the two flags record what was seen at
			// any point in the game.
			PlayUntil(Over, delegate
			{
				// A trump's cut-in portrait shows only while its back does.
				GameObject back = Host.Find(panel + "CutInBack");
				// With |= one frame that shows the cut-in is enough for the assertion at the end.
				cutIn |= back.GetComponent<RawImage>().enabled;
				Assert.Equal(back.GetComponent<RawImage>().enabled, back.transform.FindChild("CutIn").GetComponent<Image>().enabled);
				// When play begins every hand holds ten cards and the two discarded are 2 to 9.
				if (!checkedDiscard && Manager.GetState() == 1)
				{
					checkedDiscard = true;
					bool[] seen = new bool[52];
					for (int p = 1; p <= 5; p++)
					{
						Assert.Equal(10, Hand(p).Length);
						foreach (CardData c in Hand(p))
						{
							// Index is suit*13+rank-1, so suit 2 rank 11 gives 36 and 0..51 covers
							// suits 0 to 3. A suit 4 card would index past the array, so this deal
							// must hold no Joker.
							seen[c.GetSuit() * 13 + c.GetRank() - 1] = true;
						}
					}
					for (int n = 0; n < 52; n++)
					{
						// rank = n%13+1, so 1..8 means ranks 2 to 9. For example, n=14 is suit 1
						// rank 2. Any card in no hand must be in that range.
						Assert.True(seen[n] || (n % 13 >= 1 && n % 13 <= 8), "discarded " + n);
					}
				}
			});
			Assert.True(checkedDiscard);
			Assert.True(cutIn);
			Assert.True(Shown(panel + "UI/GameEnd/Button"));
			// After one finished game, both the saved play count and the data manager's daily
			// count are 1.
			Assert.Equal(1, PlayerPrefs.GetInt("PlayCount", 0));
			Assert.Equal(1, Data.dailyGameCount);
			int taken = 0;
			for (int i = 1; i <= 5; i++)
			{
				taken += Host.Find(panel + "CharacterData/Player" + i + "/GetCard").transform.childCount;
			}
			// Ranks 10 to K and the A of four suits make 20, so every one of them must end up in
			// someone's captured pile.
			Assert.Equal(20, taken);
			// Only the player's own pile, seat 1, is written to GetCardCount.
			Assert.Equal(Host.Find(panel + "CharacterData/Player1/GetCard").transform.childCount, PlayerPrefs.GetInt("GetCardCount", -1));
			Assert.EndsWith("/" + Manager.GetNapoleonGoalNum(), Text(panel + "Result/SelectNum/Text"));
			// Ten tricks empty the player's hand of its ten cards.
			Assert.Empty(Hand(1));
		}

		[Fact]
		public void ThePlayerBidsNamesTheAdjutantDiscardsAndFollowsSuit()
		{
			ToGame(delegate
			{
				Ordinary();
				PlayerPrefsX.SetBool("CandidacyLock", true);
			});
			bid = true;
			PlayUntil(delegate { return Shown(panel + "UI/Candidacy"); });
			// Down then Up cancel out, so the asserted text shows the starting bid of 13 with the
			// chosen suit 2.
			Tap(panel + "UI/Candidacy/Suit2");
			Tap(panel + "UI/Candidacy/Down");
			Tap(panel + "UI/Candidacy/Up");
			Assert.Equal("ダイヤ 13枚", Text(panel + "UI/Candidacy/Num"));
			PlayUntil(delegate { return Shown(panel + "UI/Adjutant"); });
			// Napoleon number 0 is seat Player1, the person playing; other tests add 1 to get the
			// seat.
			Assert.Equal(0, Manager.GetNapoleonNum());
			Assert.Equal(2, Manager.GetTrump());
			// Suit 3 rank 12 is the card the adjutant panel is asked to name, and the table then
			// shows "Q".
			Tap(panel + "UI/Adjutant/Suit3");
			Tap(panel + "UI/Adjutant/Rank12");
			Tap(panel + "UI/Adjutant/Decide");
			Assert.False(Shown(panel + "UI/Adjutant"));
			Wait(0.5f);
			Assert.Equal("Q", Text(panel + "GameData/AdjutantCard/Text"));
			int a, b, suit, rank;
			// Only the adjutant suit and rank are checked; the first two outputs are not used.
			Manager.GetNapoleonSelect(out a, out b, out suit, out rank);
			Assert.Equal(3, suit);
			Assert.Equal(12, rank);
			PlayUntil(delegate { return Shown(panel + "UI/TrashCard"); });
			// The player holds two cards over ten and must discard exactly two.
			Assert.Equal(12, Hand(1).Length);
			Wait(0.1f);
			Assert.Equal("この2枚でよろしいですか？", Text(panel + "UI/TrashCard/Text"));
			// A second tap while the cards go starts no second discard.
			Tap(panel + "UI/TrashCard/Yes");
			Tap(panel + "UI/TrashCard/Yes");
			Assert.True(Until(delegate { return !Shown(panel + "UI/TrashCard"); }, 5));
			// Ten, not eight, shows the double tap discarded only once.
			Assert.Equal(10, Hand(1).Length);
			int turns = 0;
			PlayUntil(Over, delegate
			{
				CardData[] cards = Hand(1);
				// A card from seat 2 or 5 on the table means a suit has been led before the
				// player's turn.
				bool onTable = Host.Find(panel + "PlayerCard/Player2/Card") != null || Host.Find(panel + "PlayerCard/Player5/Card") != null;
				// The rule is checked only on the player's own turn, after a lead, in trick play,
				// while some card is selectable.
				if (Manager.GetState() != 1 || !onTable || Host.Find(panel + "PlayerCard/Player1/Card") != null || Array.Find(cards, delegate (CardData c) { return c.GetState() == CARDSTATE.SELECT; }) == null)
				{
					return;
				}
				// Holding the led suit, only it and the Joker may be played.
				bool holds = Array.Exists(cards, delegate (CardData c) { return c.GetSuit() == Manager.GetNowSuit(); });
				foreach (CardData c in cards)
				{
					// A card may be played when the player holds none of the led suit, when it
					// matches that suit, or when its suit is 4, the Joker.
					bool may = !holds || c.GetSuit() == Manager.GetNowSuit() || c.GetSuit() == 4;
					Assert.Equal(may, c.GetState() == CARDSTATE.SELECT);
				}
				turns++;
			});
			// At least one following turn must have been checked, or the loop proved nothing.
			Assert.True(turns > 0);
			Assert.Equal(1, Data.napoleonCount);
			Assert.Equal(1, PlayerPrefs.GetInt("NapoleonCount", 0));
		}

		// Sets the game manager's trump (and so its back jack) and the led suit.
		void Trump(int trump, int led)
		{
			foreach (string f in new string[] { "trump", "nowSuit" })
			{
				// Both private fields are written by name, so trump and the led suit must be set
				// before any power or judgement is read.
				typeof(GameManager).GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Manager, f == "trump" ? trump : led);
			}
			// The method is invoked after the fields are written, so it reads the new trump.
			typeof(GameManager).GetMethod("SetBackJack", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Manager, null);
		}

		/// <summary>
		/// Builds a throwaway card from the Card prefab and reads its power. The power depends on
		/// the trump and led suit last given to the game manager, as the list at the start of the
		/// trick test shows.
		/// </summary>
		int Power(string card)
		{
			CardData data = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Card"))).GetComponent<CardData>();
			data.SetData(int.Parse(card.Split('_')[0]), int.Parse(card.Split('_')[1]));
			UnityEngine.Object.Destroy(data.gameObject);
			return data.GetPower();
		}

		// A trick of five cards "suit_rank" judged by the game manager: the winner's seat and its name.
		string Judge(int turn, params string[] trick)
		{
			// The three arrays are parallel by trick position, and position 0 is the card led.
			int[] suit = new int[5];
			int[] rank = new int[5];
			int[] power = new int[5];
			for (int i = 0; i < 5; i++)
			{
				suit[i] = int.Parse(trick[i].Split('_')[0]);
				rank[i] = int.Parse(trick[i].Split('_')[1]);
				power[i] = Power(trick[i]);
			}
			// The private Judge returns the winning position, 0 to 4, and leaves its reason in
			// victoryText.
			int top = (int)typeof(GameManager).GetMethod("Judge", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Manager, new object[] { suit, rank, power, turn });
			return top + " " + typeof(GameManager).GetField("victoryText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Manager);
		}

		[Fact]
		public void TricksAreJudgedByPowerAndTheLocalRules()
		{
			ToGame(Ordinary);
			PlayUntil(delegate { return Shown(panel + "UI/CardShuffle"); });
			// Hearts are trump, so the diamond jack is the back jack; clubs were led.
			Trump(3, 1);
			// With hearts trump and clubs led, the order is spade A 100, heart J 99, diamond J 98,
			// trump cards, then led clubs (club A 27 under heart 2 at 28), then other suits, with
			// the Joker last at 0.
			Assert.Equal("100 99 98 40 28 27 18 14 9 0", string.Join(" ", Array.ConvertAll(
				new string[] { "0_1", "3_11", "2_11", "3_1", "3_2", "1_1", "1_5", "2_1", "0_9", "4_1" }, Power)));
			// Position 4, the club K, is the highest club when no trump or special card is played.
			Assert.Equal("4 台札", Judge(1, "1_5", "1_9", "0_3", "2_4", "1_13"));
			Assert.Equal("2 台札", Judge(1, "1_5", "1_13", "1_1", "0_4", "2_1"));
			// The heart 2 at position 1 beats the club A because hearts are trump.
			Assert.Equal("1 切り札", Judge(1, "1_5", "3_2", "1_1", "0_9", "2_4"));
			// The spade A at position 3 beats both jacks and the heart A.
			Assert.Equal("3 オールマイティ", Judge(1, "1_5", "3_11", "2_11", "0_1", "3_1"));
			Assert.Equal("1 正ジャック", Judge(1, "1_5", "3_11", "2_11", "3_1", "3_13"));
			// Without the spade A or heart J, the diamond J at position 2 wins over trump K and A.
			Assert.Equal("2 裏ジャック", Judge(1, "1_5", "3_13", "2_11", "3_1", "1_1"));
			// The Joker at position 1 has power 0 here, so the club 5 that led keeps the trick.
			Assert.Equal("0 台札", Judge(1, "1_5", "4_1", "1_2", "0_4", "2_4"));
			Data.isStagger = true;
			// With isStagger on, the heart Q at position 3 takes a trick holding the spade A.
			Assert.Equal("3 よろめき", Judge(1, "1_5", "0_1", "1_2", "3_12", "2_4"));
			// Without the spade A, the heart J still beats the heart Q under the same flag.
			Assert.Equal("1 正ジャック", Judge(1, "1_5", "3_11", "1_2", "3_12", "2_4"));
			Data.isStagger = false;
			// With the flag cleared, the spade A at position 1 wins the same trick again.
			Assert.Equal("1 オールマイティ", Judge(1, "1_5", "0_1", "1_2", "3_12", "2_4"));
			Data.isSameTwo = true;
			// Five clubs with isSameTwo on: the club 2 at position 2 wins at turn 1.
			Assert.Equal("2 セイムツー", Judge(1, "1_5", "1_13", "1_2", "1_9", "1_1"));
			// The same trick at turn 0 goes to the club A at position 4, so the rule is not
			// applied at turn 0.
			Assert.Equal("4 台札", Judge(0, "1_5", "1_13", "1_2", "1_9", "1_1"));
			// The heart J leading an all-heart trick still wins with isSameTwo on.
			Assert.Equal("0 正ジャック", Judge(1, "3_11", "3_2", "3_5", "3_6", "3_7"));
		}

		// Sets seat p's hand to the cards "suit_rank".
		void SetHand(int p, params string[] hand)
		{
			// Cards are rewritten in place, so the hand keeps its size and only its first
			// hand.Length cards change.
			CardData[] cards = Hand(p);
			for (int i = 0; i < hand.Length; i++)
			{
				cards[i].SetData(int.Parse(hand[i].Split('_')[0]), int.Parse(hand[i].Split('_')[1]));
			}
		}

		// Weak hands from seat `from` to 5: at most three of a suit, no spade A, no jack.
		void Weak(int from)
		{
			for (int p = from; p <= 5; p++)
			{
				CardData[] cards = Hand(p);
				for (int i = 0; i < 10; i++)
				{
					// i%4 and 2+i%6 for i = 0..9 give suits 0,1,2,3,0,1,2,3,0,1 and ranks
					// 2,3,4,5,6,7,2,3,4,5. So suits 0 and 1 get three cards, suits 2 and 3 get
					// two, and all are 2 to 7.
					cards[i].SetData(i % 4, 2 + i % 6);
				}
			}
		}

		[Fact]
		public void ComputerPlayersBidAndNameTheAdjutantFromTheirHands()
		{
			ToGame(Ordinary);
			PlayUntil(delegate { return Shown(panel + "UI/CardShuffle"); });
			SetHand(2, "0_1", "0_11", "1_11", "0_2", "0_3", "0_4", "0_5", "3_2", "2_3", "2_4");
			CardData[] cards = Hand(2);
			EnemyAI ai = Host.Find(panel + "CharacterData/Player2/HaveCard").GetComponent<EnemyAI>();
			int suit, num;
			// Spade A 4, six spades, the spade and club jacks 3 each: 16, so it bids up to 22.
			ai.Decide(out suit, out num, 22, true);
			Assert.Equal("0 22", suit + " " + num);
			// One above the highest bid it would make gives suit 0 and num 0, a pass.
			ai.Decide(out suit, out num, 23, true);
			Assert.Equal("0 0", suit + " " + num);
			ai.Decide(out suit, out num, 13, false);
			Assert.Equal("0 13", suit + " " + num);
			// After two bids it passes while the player still bids.
			ai.Decide(out suit, out num, 14, false);
			Assert.Equal("0 0", suit + " " + num);
			ai.Decide(out suit, out num, 14, true);
			Assert.Equal("0 14", suit + " " + num);

			int a, b, aSuit, aRank;
			// Spades trump makes the spade J the right jack, and the AI picks its adjutant card
			// from that.
			Trump(0, 0);
			ai.SelectNapoleonCard();
			Manager.GetNapoleonSelect(out a, out b, out aSuit, out aRank);
			// Holding spade A, spade J and club J, it names the spade K.
			Assert.Equal("0 13", aSuit + " " + aRank);
			// Writing over the club J, position 2, with the heart 2 makes it name the club J
			// instead.
			cards[2].SetData(3, 2);
			ai.SelectNapoleonCard();
			Manager.GetNapoleonSelect(out a, out b, out aSuit, out aRank);
			Assert.Equal("1 11", aSuit + " " + aRank);
			// Then writing over the spade A, position 0, makes the spade A the named card.
			cards[0].SetData(3, 3);
			ai.SelectNapoleonCard();
			Manager.GetNapoleonSelect(out a, out b, out aSuit, out aRank);
			Assert.Equal("0 1", aSuit + " " + aRank);
		}

		[Fact]
		public void AHandicapGameSetsOnlyItsFlagsAndGoesBackToMenu()
		{
			ToGame();
			Assert.Equal("ストーリーの三話を読むまでは\n戦績にはカウントされません。", Text(panel + "UI/Notice/Text"));
			bool strong = false;
			PlayUntil(delegate { return Application.loadedLevelName == "Menu"; }, delegate
			{
				// The handicap deal gives the player 9 to K of one suit.
				CardData[] cards = Hand(1);
				// The check runs only while the hand holds ten cards in state 0, before any
				// discard or play.
				for (int s = 0; s < 4 && cards.Length == 10 && Manager.GetState() == 0; s++)
				{
					// Ranks 9 and up within a suit, with the A as rank 1, are exactly 9, 10, J, Q
					// and K, so a count of 5 means all of them.
					strong |= Array.FindAll(cards, delegate (CardData c) { return c.GetSuit() == s && c.GetRank() >= 9; }).Length == 5;
				}
			});
			Assert.True(strong);
			Assert.True(PlayerPrefsX.GetBool("HandicapGame", false));
			Assert.False(PlayerPrefsX.GetBool("HandicapNapoleonGame", false));
			// After a handicap game the play count in prefs and in the data manager both stay 0.
			Assert.Equal(0, PlayerPrefs.GetInt("PlayCount", 0));
			Assert.Equal(0, Data.playCount);
		}

		[Fact]
		public void WhenAllFivePassTheCardsAreDealtAgain()
		{
			ToGame(Ordinary);
			PlayUntil(delegate { return Shown(panel + "UI/CardShuffle"); });
			// Seats 2 to 5 get weak hands, so with the player's No all five pass.
			Weak(2);
			Tap(panel + "UI/CardShuffle/No");
			Assert.True(Until(delegate { return Shown(panel + "UI/Notice"); }));
			for (int p = 2; p <= 5; p++)
			{
				Assert.Equal("パス", Text(panel + "CPU_Candidacy/Player" + p + "/Text"));
			}
			Assert.Equal("全員パスだったので\n仕切り直します。", Text(panel + "UI/Notice/Text"));
			// An empty hand for seat 2 shows the cards were taken back before the notice is
			// closed.
			Assert.Empty(Hand(2));
			Tap(panel + "UI/Notice");
			Assert.False(Shown(panel + "CPU_Candidacy/Player2"));
			// After the notice is tapped, hands 1 and 5 must both be back at ten for the deal to
			// count as redone.
			Assert.True(Until(delegate { return Hand(1).Length == 10 && Hand(5).Length == 10; }));
			PlayUntil(delegate { return Manager.GetState() == 1; });
		}

		[Fact]
		public void AComputerNapoleonShortOfLowOffTrumpCardsStillDiscardsDownToTen()
		{
			ToGame(delegate
			{
				Ordinary();
				PlayerPrefsX.SetBool("Joker", true);
			});
			PlayUntil(delegate { return Shown(panel + "UI/CardShuffle"); });
			// Player2 holds strong hearts and no off-trump 2 to 9; the kitty gives it the spade 5,
			// sorted before its hearts, so it must discard two hearts as well. The others are weak
			// and pass, as the player does.
			SetHand(2, "0_1", "2_11", "3_1", "3_2", "3_3", "3_4", "3_5", "3_6", "3_7", "3_11");
			Weak(3);
			for (int i = 1; i <= 3; i++)
			{
				// Card1 becomes the spade 5, and Card2 and Card3 become the club K and diamond K.
				Host.Find(panel + "CardPos/Card" + i + "/Card").GetComponent<CardData>().SetData(i - 1, i == 1 ? 5 : 13);
			}
			PlayUntil(delegate { return Manager.GetState() == 1; });
			// "1 3" is seat Player2 as napoleon with hearts, suit 3, as trump.
			Assert.Equal("1 3", Manager.GetNapoleonNum() + " " + Manager.GetTrump());
			Assert.Equal(10, Hand(2).Length);
		}

		[Fact]
		public void TheTableShowsCapturedCardsTheRankChartTipsAndTheGoal()
		{
			ToGame(Ordinary);
			// From turn 3 on, some tricks have been captured, and the player is on turn with no
			// notice covering the table.
			PlayUntil(delegate { return Manager.GetTurn() >= 3 && !Shown(panel + "UI/Notice") && Array.Exists(Hand(1), delegate (CardData c) { return c.GetState() == CARDSTATE.SELECT; }); });
			int napoleon = Manager.GetNapoleonNum() + 1;
			int taken = Host.Find(panel + "CharacterData/Player" + napoleon + "/GetCard").transform.childCount;
			// The left side of the goal text is compared with the napoleon's own pile only while
			// GetFound is false.
			if (!Manager.GetFound())
			{
				Assert.StartsWith(taken + "/", Text(panel + "GameData/GoalNum"));
			}
			Assert.EndsWith("/" + Manager.GetNapoleonGoalNum() + "枚", Text(panel + "GameData/GoalNum"));
			Assert.Equal(taken.ToString(), Text(panel + "CharacterData/Player" + napoleon + "/GetCardText"));
			Tap(panel + "CharacterData/Player" + napoleon + "/GetCard");
			Assert.EndsWith("の獲得絵札", Text(panel + "UI/GetCard/PlayerName"));
			Transform slots = Host.Find(panel + "UI/GetCard/CardObj").transform;
			// The captured cards panel must show one white slot for each captured card.
			Assert.Equal(taken, CountShown(slots));
			Tap(panel + "UI/GetCard");
			Assert.False(Shown(panel + "UI/GetCard"));
			Tap(panel + "PlayerUI/CardRank");
			// Trump and back jack icons are picked by suit number in the sprite name.
			Assert.Equal("Image/UI/suit_" + Manager.GetTrump(), Host.Find(panel + "UI/RankData/TrumpSuit").GetComponent<Image>().sprite.name);
			Assert.Equal("Image/UI/suit_" + Manager.GetBackJack(), Host.Find(panel + "UI/RankData/BackJackSuit").GetComponent<Image>().sprite.name);
			Tap(panel + "UI/RankData");
			Assert.False(Shown(panel + "UI/RankData"));
			Tap(panel + "PlayerUI/Tips2");
			Assert.Contains("ナポレオンとは", Text(panel + "UI/Tips/Text"));
			Tap(panel + "UI/Tips");
			Assert.False(Shown(panel + "UI/Tips"));
		}

		/// <summary>
		/// Counts direct children whose Image colour is exactly white; each child needs an Image
		/// component.
		/// </summary>
		int CountShown(Transform slots)
		{
			int n = 0;
			foreach (Transform t in slots)
			{
				n += t.GetComponent<Image>().color == Color.white ? 1 : 0;
			}
			return n;
		}

		[Fact]
		public void TheAdjutantIsRevealedWhenItsCardIsPlayed()
		{
			ToGame(delegate { SavedLastTrick(false); });
			PlayUntil(delegate { return Shown(panel + "UI/AdjutantFound"); });
			Assert.True(Until(delegate { return Host.Find(panel + "Talk").GetComponent<Image>().enabled; }, 5));
			Assert.Equal("村戸田一路", Text(panel + "Talk/NapoleonBalloon/Name/Text"));
			Assert.Equal("番井三太", Text(panel + "Talk/OtherBalloon/Name/Text"));
			Tap(panel + "Talk");
			Assert.True(Until(delegate { return Shown(panel + "UI/Notice"); }, 5));
			Assert.Equal("サンタ", Text(panel + "GameData/AdjutantName"));
			// Seat 3 turns out to be the adjutant, and its name colour and frame change when it is
			// revealed.
			Assert.Equal(Color.red, Host.Find(panel + "CharacterData/Player3/Name").GetComponent<Text>().color);
			Assert.Equal("cpuwaku-n", Host.Find(panel + "EnemyFrame/Player3").GetComponent<Image>().sprite.name);
			Assert.True(Manager.GetFound());
			// The winner's face is happy, the others' sad.
			Assert.Equal("Image/Talk/Character/Face/Itiro_1", Host.Find(panel + "Face/Player1").GetComponent<Image>().sprite.name);
			Assert.Equal("Image/Talk/Character/Face/Misa_3", Host.Find(panel + "Face/Player2").GetComponent<Image>().sprite.name);
			PlayUntil(Over);
			// Finishing the game counts one napoleon win in the data manager.
			Assert.Equal(1, Data.napoleonWinCount);
		}
	}
}

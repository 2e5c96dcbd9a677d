/*
 * Builds the Main game scene and the table it shares with the tutorial. BuildMain adds the kept
 * managers and a GameManager root, then calls Table. Table builds an inactive Canvas/Panel with
 * seats, game data, result and the UI dialogs, and wires each button to a script component created
 * beside it. BuildMain then adds the parts only Main has: the local-rule board, the start cut-in,
 * the talk box, the reshuffle prompt and the game-end dialogs. Finish must run last, because it
 * hides the dialogs by path and only then activates the Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// Seats in world units: the player's hand at the bottom, the four computer players across
		// the top; their faces, play slots near the centre and captured piles beside each seat.
		static readonly float[] seatX = { -4, -6, -2, 2, 6 };
		static readonly float[] seatY = { -3.5f, 2.5f, 3.5f, 3.5f, 2.5f };
		/// <summary>
		/// All six arrays have five entries, indexed as Table's seat loop uses them: index i is
		/// Player(i+1), and 0 is the human. For example, Player3 sits at (-2, 3.5) with its face at
		/// (-3, 4.5).
		/// </summary>
		static readonly float[] faceX = { -6.5f, -7, -3, 3, 7 };
		static readonly float[] faceY = { -3.5f, 3.5f, 4.5f, 4.5f, 3.5f };
		/// <summary>
		/// Play slots are local positions of PlayerCard/PlayerN; the human's slot is just below
		/// centre at (0, -1.2).
		/// </summary>
		static readonly float[] slotX = { 0, -2, -1, 1, 2 };
		static readonly float[] slotY = { -1.2f, 0, 1.2f, 1.2f, 0 };

		// Shown by the scripts when needed, so hidden in both game scenes.
		const string tableHidden = "UI/Candidacy UI/Adjutant UI/TrashCard UI/Notice UI/AdjutantFound UI/RankData UI/Option CPU_Candidacy/Player2 CPU_Candidacy/Player3 CPU_Candidacy/Player4 CPU_Candidacy/Player5";

		// The Main scene: one game against four computer players.
		static void BuildMain()
		{
			Common();
			// The root must be named GameManager, because Adjutant.OnDecide finds it with
			// GameObject.Find by that name.
			GameObject manager = Ui.Node(null, "GameManager");
			GameManager gm = manager.AddComponent<GameManager>();
			manager.AddComponent<GameSave>();
			manager.AddComponent<FileRead>();
			Ui.Node(null, "AdfurikunUtility").AddComponent<AdfurikunUtility>();
			GameObject movie = Ui.Node(null, "AdfurikunMovieRewardUtility");
			movie.AddComponent<AdfurikunMovieRewardUtility>();
			movie.AddComponent<AdfurikunCallBack>();

			// A null tutorial picks the main game's TrashCard script and the GameManager for the
			// discard and notice buttons. The returned panel is Canvas/Panel, still inactive.
			Transform panel = Table(gm, null);
			// Main's own dialogs go under the same UI node, so Finish can hide them by their UI/
			// paths.
			Transform ui = panel.Find("UI");

			// Each rule label holds an OnOff Text child, and OK resumes the game through
			// SetStop(false).
			GameObject rule = Ui.Img(panel, "LocalRule");
			Transform board = Ui.Node(rule.transform, "BlackBoard").transform;
			Ui.Label(Ui.Label(board, "SameTwo", "セイムツー").transform, "OnOff");
			Ui.Label(Ui.Label(board, "Joker", "ジョーカー").transform, "OnOff");
			Ui.Label(Ui.Label(board, "Stagger", "よろめき").transform, "OnOff");
			Ui.Btn(rule.transform, "OK", delegate { gm.SetStop(false); });
			rule.AddComponent<StartRule>();

			GameObject cutIn = Ui.Node(panel, "StartCutIn");
			for (int i = 2; i <= 5; i++)
			{
				// Faces for Player2 to Player5 sit at x = i * 2 - 7, which gives -3, -1, 1 and 3.
				Ui.Img(Ui.Img(cutIn.transform, "Player" + i, i * 2 - 7, 0).transform, "Face");
			}
			cutIn.AddComponent<FileRead>();
			cutIn.AddComponent<StartCutIn>();

			// The left side is named Napoleon, which gives Napoleon, Other, NapoleonBalloon and
			// OtherBalloon; a tap anywhere on the box calls GameTalk.OnTouch.
			GameObject talk = TalkBox(panel, "Napoleon");
			talk.AddComponent<FileRead>();
			GameTalk gameTalk = talk.AddComponent<GameTalk>();
			talk.AddComponent<Button>().onClick.AddListener(gameTalk.OnTouch);

			GameObject shuffle = Ui.Img(ui, "CardShuffle");
			Ui.Label(shuffle.transform, "Text", "手札を配り直しますか？");
			// Yes resets the game before resuming, while No only resumes; the prompt starts hidden
			// because Finish is given its path.
			Ui.Btn(shuffle.transform, "Yes", delegate { gm.OnResetGame(); gm.SetStop(false); });
			Ui.Btn(shuffle.transform, "No", delegate { gm.SetStop(false); });

			GameObject end = Ui.Node(ui, "GameEnd");
			GameEnd ge = end.AddComponent<GameEnd>();
			// Under GameEnd sit the sub-dialogs GamePlay, Home, VitalityLost and BuyItem, followed
			// by the Play and Home row, each wired to the GameEnd script.
			Transform play = Ui.Img(end.transform, "GamePlay").transform;
			Ui.Label(play, "Text", "1プレイ消費して\nもう一度遊びますか？");
			Ui.Btn(play, "Yes", ge.GamePlay);
			Ui.Btn(play, "No", delegate { ge.SetGamePlay(false); });
			Transform home = Ui.Img(end.transform, "Home").transform;
			Ui.Label(home, "Text", "ホームに戻りますか？");
			// Home's Yes leaves for Menu through the kept SceneJump rather than through a GameEnd
			// method.
			Jump(home, "Yes", "Menu");
			Ui.Btn(home, "No", delegate { ge.SetHome(false); });
			Transform lost = Ui.Img(end.transform, "VitalityLost").transform;
			Ui.Label(lost, "PlayNum");
			Ui.Label(Ui.Img(lost, "Item").transform, "Text");
			Ui.Label(lost, "VideoPlayNum");
			Ui.Label(lost, "VideoPlayNum0");
			Ui.Btn(lost, "Video", ge.PlayMovie);
			Ui.Btn(lost, "UseItem", ge.ItemUsePlay);
			Ui.Btn(lost, "Close", delegate { ge.SetVitalityLost(false); });
			Transform buy = Ui.Img(end.transform, "BuyItem").transform;
			Ui.Label(buy, "Text", "回復アイテムがありません。");
			Ui.Btn(buy, "Close", delegate { ge.SetBuyItem(false); });
			Transform buttons = Ui.Node(end.transform, "Button").transform;
			Ui.Btn(buttons, "Play", ge.OnPlay);
			Ui.Btn(buttons, "Home", delegate { ge.SetHome(true); });
			// EDJump goes straight to the Talk scene.
			Jump(end.transform, "EDJump", "Talk");

			// This call must stay last: it activates the Canvas, so the scripts wake only after
			// every object above exists.
			Finish(panel, "UI/CardShuffle");
		}

		// The table both game scenes share: seats, hands, play slots, game data, result and the
		// dialogs. The tutorial (tut set) sends the discard, notice and adjutant buttons to its
		// own handlers. The Canvas stays inactive until Finish, so its scripts wake, as in Unity,
		// once the whole scene exists.
		static Transform Table(GameManager gm, Tutorial tut)
		{
			GameObject canvas = Ui.Node(null, "Canvas");
			canvas.SetActive(false);
			Transform panel = Ui.Node(canvas.transform, "Panel").transform;
			// The GetCard popup's script is stored here at the end of Table. The pile triggers and
			// the popup's own button read it when tapped, not when built, so using it before it is
			// set works.
			GetCard popup = null;

			// GameData sits at (5.5, 4.5), and its Pause button calls GameData.OnOption.
			GameObject data = Ui.Node(panel, "GameData", 5.5f, 4.5f);
			GameData gd = data.AddComponent<GameData>();
			Ui.Img(data.transform, "Trump");
			Ui.Label(Ui.Img(data.transform, "AdjutantCard").transform, "Text");
			Ui.Label(data.transform, "GoalNum");
			Ui.Label(data.transform, "NapoleonName");
			Ui.Label(data.transform, "AdjutantName");
			Ui.Btn(data.transform, "Pause", gd.OnOption);

			Transform chars = Ui.Node(panel, "CharacterData").transform;
			Transform faces = Ui.Node(panel, "Face").transform;
			Transform frames = Ui.Node(panel, "EnemyFrame").transform;
			Transform slots = Ui.Node(panel, "PlayerCard").transform;
			Transform bids = Ui.Node(panel, "CPU_Candidacy").transform;
			for (int i = 0; i < 5; i++)
			{
				// Each pass needs its own copy, because a for loop shares i across passes. Without
				// the copy, every pile tap would see the final value 5 and call OpenGetCard(5).
				int n = i;
				string p = "Player" + (i + 1);
				Transform seat = Ui.Node(chars, p, seatX[i], seatY[i]).transform;
				GameObject hand = Ui.Node(seat, "HaveCard");
				// Captured piles sit relative to the seat: the human's to the right at (5.5, 0),
				// and a computer's just below at (0, -1.2). The count Text sits half a unit to the
				// left of the pile.
				float pileX = i == 0 ? 5.5f : 0;
				float pileY = i == 0 ? 0 : -1.2f;
				Ui.Trigger(seat, "GetCard", delegate { popup.OpenGetCard(n); }, pileX, pileY);
				Ui.Label(seat, "GetCardText", "0", pileX - 0.5f, pileY);
				Ui.Label(seat, "Name", "", 0, 0.8f);
				seat.gameObject.AddComponent<CharacterData>();
				Ui.Img(faces, p, faceX[i], faceY[i]);
				Ui.Node(slots, p, slotX[i], slotY[i]);
				// Only the human seat gets the flashing pile marker; continue skips the EnemyAI,
				// the enemy frame and the bid bubble that seats 2 to 5 get.
				if (i == 0)
				{
					Ui.Img(seat, "GetCardFlashing", pileX, pileY).AddComponent<Flashing>();
					continue;
				}
				hand.AddComponent<EnemyAI>();
				Ui.Img(frames, p, faceX[i], faceY[i]);
				// The bid bubble sits 0.6 below its seat, and every CPU_Candidacy/PlayerN path is
				// in tableHidden, so all of them start hidden.
				GameObject bid = Ui.Node(bids, p, seatX[i], seatY[i] - 0.6f);
				Ui.Label(bid.transform, "Text");
				Ui.Img(bid.transform, "Suit");
				bid.AddComponent<CPU_Candidacy>();
			}

			// Positions are relative to the human's face: CardRank and its flashing marker at (1,
			// 1), and Tips0 to Tips2 at x 0, 1 and 2, one unit below.
			Transform player = Ui.Img(panel, "PlayerUI", faceX[0], faceY[0]).transform;
			Ui.Btn(player, "CardRank", delegate { gd.OnCardRank(true); }, 1, 1);
			Ui.Img(player, "CardRankFlashing", 1, 1).AddComponent<Flashing>();
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				Ui.Btn(player, "Tips" + i, delegate { gd.OnTips(n); }, i, -1);
			}

			Transform pos = Ui.Img(panel, "CardPos").transform;
			for (int i = 1; i <= 3; i++)
			{
				// Card1 to Card3 sit at x -1, 0 and 1.
				Ui.Node(pos, "Card" + i, i - 2, 0);
			}

			GameObject back = Ui.Node(panel, "CutInBack");
			back.AddComponent<RawImage>();
			Ui.Img(back.transform, "CutIn");
			back.AddComponent<CutIn>();

			GameObject res = Ui.Node(panel, "Result");
			foreach (string name in new string[] { "NapoleonCard", "ForceCard", "SelectNum" })
			{
				Ui.Label(Ui.Node(res.transform, name).transform, "Text");
			}
			Ui.Img(res.transform, "BG");
			for (int i = 1; i <= 5; i++)
			{
				Ui.Label(Ui.Label(res.transform, "Char" + i).transform, "Text");
			}
			Ui.Img(res.transform, "ResultText");
			Result result = res.AddComponent<Result>();
			// Tapping Result's Panel child calls WaitOff.
			Ui.Btn(res.transform, "Panel", delegate { result.WaitOff(); });

			Transform ui = Ui.Node(panel, "UI").transform;
			GameObject cand = Ui.Img(ui, "Candidacy");
			Candidacy c = cand.AddComponent<Candidacy>();
			for (int i = 0; i < 4; i++)
			{
				int n = i;
				// Suit0 to Suit3 pass 0 to 3, and n copies the loop index as in the seat loop.
				Ui.Btn(cand.transform, "Suit" + i, delegate { c.OnSuit(n); });
			}
			Ui.Btn(cand.transform, "Up", c.OnUp);
			Ui.Btn(cand.transform, "Down", c.OnDown);
			Ui.Label(cand.transform, "Num");
			Ui.Btn(cand.transform, "Candidacy", c.OnCandidacy);
			Ui.Btn(cand.transform, "Pass", c.OnPass);

			GameObject adj = Ui.Img(ui, "Adjutant");
			Adjutant a = adj.AddComponent<Adjutant>();
			for (int i = 0; i < 4; i++)
			{
				int n = i;
				Ui.Btn(adj.transform, "Suit" + i, delegate { a.OnSuit(n); });
			}
			// Rank1 to Rank13 pass 1 to 13, which Adjutant.Show prints as A, 2 to 10, J, Q and K.
			for (int i = 1; i <= 13; i++)
			{
				int n = i;
				Ui.Btn(adj.transform, "Rank" + i, delegate { a.OnRank(n); });
			}
			Ui.Label(adj.transform, "Card");
			Ui.Btn(adj.transform, "Decide", delegate
			{
				a.OnDecide();
				// In the tutorial, the talk script is looked up by path at tap time, so it needs
				// the box TalkBox names Talk directly under Canvas/Panel.
				if (tut != null)
				{
					GameObject.Find("Canvas/Panel/Talk").GetComponent<TutorialTalk>().TalkBack();
				}
			});

			GameObject trash = Ui.Img(ui, "TrashCard");
			Text trashText = Ui.Label(trash.transform, "Text");
			// The main game discards through a TrashCard script. The tutorial adds none, fixes the
			// question text and routes both answers and the notice to Tutorial.
			if (tut == null)
			{
				TrashCard tc = trash.AddComponent<TrashCard>();
				Ui.Btn(trash.transform, "Yes", tc.OnYes);
				Ui.Btn(trash.transform, "No", tc.OnNo);
				Ui.Btn(ui, "Notice", delegate { gm.SetStop(false); });
			}
			else
			{
				trashText.text = "この2枚でよろしいですか？";
				Ui.Btn(trash.transform, "Yes", tut.TrashYes);
				Ui.Btn(trash.transform, "No", tut.TrashNo);
				Ui.Btn(ui, "Notice", delegate { tut.SetStop(false); });
			}
			// Both branches create UI/Notice, so this lookup finds it either way.
			Ui.Label(ui.Find("Notice"), "Text");

			GameObject found = Ui.Img(ui, "AdjutantFound");
			Ui.Label(found.transform, "Text", "副官発見！");
			found.AddComponent<AdjutantFound>();

			Transform feeling = Ui.Node(ui, "Feeling").transform;
			for (int i = 0; i < 5; i++)
			{
				// Each Feeling sits 0.8 up and right of its face; for example, Player1's sits at
				// (-5.7, -2.7).
				Ui.Img(feeling, "Player" + (i + 1), faceX[i] + 0.8f, faceY[i] + 0.8f).AddComponent<Feeling>();
			}

			Ui.Label(Ui.Btn(ui, "Tips", gd.ExitTips).transform, "Text");
			// OnCardRank gets true from the CardRank button under PlayerUI and false from a tap on
			// RankData.
			GameObject rank = Ui.Btn(ui, "RankData", delegate { gd.OnCardRank(false); });
			Ui.Img(rank.transform, "TrumpSuit");
			Ui.Img(rank.transform, "BackJackSuit");
			GameObject option = Ui.Img(ui, "Option");
			// Option hides itself directly, without calling any script.
			Ui.Btn(option.transform, "Close", delegate { option.SetActive(false); });

			GameObject pop = Ui.Btn(ui, "GetCard", delegate { popup.CloseGetCard(); });
			Ui.Label(pop.transform, "PlayerName");
			Transform slotsObj = Ui.Node(pop.transform, "CardObj").transform;
			for (int i = 0; i < 20; i++)
			{
				// Twenty slots form two rows of ten, with x from -3.6 to 3.6 in steps of 0.8; for
				// example, i = 13 gives (-1.2, -0.6).
				Ui.Img(slotsObj, "Card", (i % 10) * 0.8f - 3.6f, i < 10 ? 0.6f : -0.6f).AddComponent<CardData>();
			}
			// GetCard is added after its slots exist, and from here on it is what popup refers to.
			popup = pop.AddComponent<GetCard>();
			return panel;
		}

		// The talk box of a game scene: left and right portraits with faces and their balloons.
		static GameObject TalkBox(Transform panel, string left)
		{
			GameObject talk = Ui.Img(panel, "Talk");
			// The child order is left portrait, Other, left balloon, then other balloon, because
			// both faces are made before both balloons.
			foreach (string side in new string[] { left, "Other" })
			{
				Ui.Img(Ui.Img(talk.transform, side).transform, "Face");
			}
			foreach (string side in new string[] { left, "Other" })
			{
				Transform balloon = Ui.Img(talk.transform, side + "Balloon").transform;
				Ui.Label(Ui.Img(balloon, "Name").transform, "Text");
				Ui.Label(balloon, "Text");
			}
			return talk;
		}

		// Hides the table's dialogs and the scene's own, then wakes the Canvas.
		static void Finish(Transform panel, string hidden)
		{
			// Trim drops the trailing space when hidden is empty, as it is for the tutorial, so
			// Split yields no empty path. Every path must name an existing object under panel.
			foreach (string path in (tableHidden + " " + hidden).Trim().Split(' '))
			{
				panel.Find(path).gameObject.SetActive(false);
			}
			// panel.parent is the Canvas that Table left inactive.
			panel.parent.gameObject.SetActive(true);
		}

		// A card: its face or back, its data, and a tap handled by the copy's own CardData.
		static GameObject PrefabCard()
		{
			// This is a root with no parent, and RegisterAll registers it as Prefabs/Card from
			// this method's name.
			GameObject card = Ui.Img(null, "Card");
			CardData data = card.AddComponent<CardData>();
			card.AddComponent<Button>().onClick.AddListener(data.OnClick);
			return card;
		}
	}
}

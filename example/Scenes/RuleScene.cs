/*
 * Builds the Rule scene, where the Rule script on the Canvas handles every tap. Each rule button
 * calls its Set method, its Tips child passes 0, 1 or 2, and a tap on the hidden tips popup calls
 * OnTipsBack.
 */
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// Rule: the three local rules on the blackboard, each with its tips, and the tips popup.
		static void BuildRule()
		{
			Common();
			Ui.Node(null, "AdfurikunUtility").AddComponent<AdfurikunUtility>();
			GameObject canvas = Ui.Node(null, "Canvas");
			Transform panel = Ui.Node(canvas.transform, "Panel").transform;
			Rule rule = canvas.AddComponent<Rule>();
			Transform board = Ui.Img(panel, "BlackBoard").transform;
			GameObject sameTwo = Ui.Btn(board, "SameTwo", delegate { rule.SetSameTwo(); });
			Ui.Btn(sameTwo.transform, "Tips", delegate { rule.OnTips(0); });
			GameObject joker = Ui.Btn(board, "Joker", delegate { rule.SetJoker(); });
			Ui.Btn(joker.transform, "Tips", delegate { rule.OnTips(1); });
			GameObject stagger = Ui.Btn(board, "Stagger", delegate { rule.SetStagger(); });
			Ui.Btn(stagger.transform, "Tips", delegate { rule.OnTips(2); });
			foreach (GameObject r in new GameObject[] { sameTwo, joker, stagger })
			{
				Ui.Img(r.transform, "Mark");
				// Mark sits at the button's centre and OnOff 40 units to its right.
				Ui.Img(r.transform, "OnOff", 40, 0);
			}
			Jump(panel, "Back", "Menu");
			GameObject tips = Ui.Btn(panel, "Tips", delegate { rule.OnTipsBack(); });
			Ui.Label(Ui.Img(tips.transform, "Frame").transform, "Text");
			// The tips popup is hidden only after its Frame and Text exist.
			tips.SetActive(false);
		}
	}
}

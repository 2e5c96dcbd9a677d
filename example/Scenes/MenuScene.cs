using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// Menu: the four scene buttons and the game tips pages.
		static void BuildMenu()
		{
			Common();
			Transform panel = Ui.Node(Ui.Node(null, "Canvas").transform, "Panel").transform;
			Jump(panel, "Game", "Main");
			Jump(panel, "Story", "StorySelect");
			Jump(panel, "Record", "Record");
			Jump(panel, "Rule", "Rule");
			// GameTips finds its children and hides itself in Awake, so they come first.
			GameObject tips = null;
			Ui.Btn(panel, "Tips", delegate { tips.GetComponent<GameTips>().OnGameTips("Text/GameTips"); });
			tips = Ui.Img(panel, "GameTips");
			Ui.Label(tips.transform, "Text");
			Ui.Label(tips.transform, "Page");
			Ui.Btn(tips.transform, "Right", delegate { tips.GetComponent<GameTips>().OnRight(); });
			Ui.Btn(tips.transform, "Left", delegate { tips.GetComponent<GameTips>().OnLeft(); });
			Ui.Btn(tips.transform, "Close", delegate { tips.GetComponent<GameTips>().ExitGameTips(); });
			tips.AddComponent<FileRead>();
			tips.AddComponent<GameTips>();
		}
	}
}

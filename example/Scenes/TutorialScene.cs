/*
 * Builds the tutorial table. The Tutorial component serves Table as both game manager and
 * tutorial, the talk box's left side is Player, a tap calls TalkRead, and Finish hides only the
 * shared dialogs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// The scripted tutorial game (DataManager.tutorialNum 1 or 2), led by its talk script.
		static void BuildTutorial()
		{
			Common();
			GameObject manager = Ui.Node(null, "GameManager");
			Tutorial tut = manager.AddComponent<Tutorial>();
			manager.AddComponent<FileRead>();

			Transform panel = Table(tut, tut);
			GameObject talk = TalkBox(panel, "Player");
			talk.AddComponent<FileRead>();
			TutorialTalk tutorialTalk = talk.AddComponent<TutorialTalk>();
			talk.AddComponent<Button>().onClick.AddListener(tutorialTalk.TalkRead);

			Finish(panel, "");
		}
	}
}

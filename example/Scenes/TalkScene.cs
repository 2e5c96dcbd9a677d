/*
 * Builds the story reader, with TalkManager on its own root and the Canvas forwarding taps to it.
 * TapArea calls OnClick on release, Skip calls it as a button, and Title calls CloseTitle on
 * release.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// Talk: the story reader; the log, two characters, still, title card and fade over the background.
		static void BuildTalk()
		{
			Common();
			GameObject manager = Ui.Node(null, "TalkManager");
			manager.AddComponent<FileRead>();
			TalkManager talk = manager.AddComponent<TalkManager>();
			Transform panel = Ui.Node(Ui.Node(null, "Canvas").transform, "Panel").transform;
			Ui.Img(panel, "BackGround");
			Transform characters = Ui.Node(panel, "Character").transform;
			// Character1 and Character2 sit at x -200 and 200, each with a Face.
			Ui.Img(Ui.Img(characters, "Character1", -200, 0).transform, "Face");
			Ui.Img(Ui.Img(characters, "Character2", 200, 0).transform, "Face");
			GameObject still = Ui.Img(panel, "Still");
			GameObject scroll = Ui.Node(panel, "Scroll View");
			Ui.Node(Ui.Node(scroll.transform, "Viewport").transform, "Content");
			Ui.Node(scroll.transform, "Scrollbar Vertical").AddComponent<Scrollbar>();
			Ui.Trigger(panel, "TapArea", delegate { talk.OnClick(); });
			Ui.Btn(panel, "Skip", delegate { talk.Skip(); });
			GameObject title = Ui.Trigger(panel, "Title", delegate { talk.CloseTitle(); });
			Ui.Label(Ui.Img(title.transform, "BG").transform, "Text");
			Ui.Img(panel, "Fade");
			// Still and Title are built with their children and then hidden, while Fade stays
			// shown.
			still.SetActive(false);
			title.SetActive(false);
		}
	}
}

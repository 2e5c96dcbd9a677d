using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// A message box; a tap closes it.
		static GameObject PrefabNotice()
		{
			GameObject notice = null;
			notice = Ui.Btn(null, "Notice", delegate { notice.GetComponent<Notice>().OnClose(); });
			Ui.Label(notice.transform, "Text");
			notice.AddComponent<Notice>();
			return notice;
		}

		// A spoken line in the story log: the speaker's name and the text.
		static GameObject PrefabMiddleTalkBalloon()
		{
			GameObject balloon = Ui.Img(null, "MiddleTalkBalloon");
			Ui.Label(balloon.transform, "Name");
			Ui.Label(balloon.transform, "Text");
			return balloon;
		}

		// A line of narration in the story log.
		static GameObject PrefabMonologue()
		{
			GameObject monologue = Ui.Img(null, "Monologue");
			Ui.Label(monologue.transform, "Text");
			return monologue;
		}
	}
}

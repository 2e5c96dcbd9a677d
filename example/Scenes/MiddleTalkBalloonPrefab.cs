using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// A spoken line in the story log: the speaker's name and the text.
		static GameObject PrefabMiddleTalkBalloon()
		{
			GameObject balloon = Ui.Img(null, "MiddleTalkBalloon");
			Ui.Label(balloon.transform, "Name");
			Ui.Label(balloon.transform, "Text");
			return balloon;
		}
	}
}

using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// A line of narration in the story log.
		static GameObject PrefabMonologue()
		{
			GameObject monologue = Ui.Img(null, "Monologue");
			Ui.Label(monologue.transform, "Text");
			return monologue;
		}
	}
}

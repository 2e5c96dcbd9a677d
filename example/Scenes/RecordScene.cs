/*
 * Builds the Record scene: the kept managers, then six groups of named counters under
 * Canvas/Panel, a Back jump to Menu, and the Record script on the Canvas.
 */
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// Record: the counters Record fills, each a Text under its group.
		static void BuildRecord()
		{
			Common();
			GameObject canvas = Ui.Node(null, "Canvas");
			Transform panel = Ui.Node(canvas.transform, "Panel").transform;
			string[] groups = { "Play", "Napoleon", "Adjutant", "Lonely", "Force", "GetCard" };
			// counts[i] lists the counters of groups[i]; for example, Napoleon gets NapoleonCount
			// and NapoleonWinCount, each holding a Text.
			string[] counts = { "PlayCount WinCount", "NapoleonCount NapoleonWinCount", "AdjutantCount AdjutantWinCount",
				"LonelyNapoleonCount LonelyNapoleonWinCount", "ForceCount ForceWinCount", "GetCardCount" };
			for (int i = 0; i < groups.Length; i++)
			{
				Transform group = Ui.Node(panel, groups[i]).transform;
				foreach (string count in counts[i].Split(' '))
				{
					Ui.Label(Ui.Node(group, count).transform, "Text");
				}
			}
			Jump(panel, "Back", "Menu");
			canvas.AddComponent<Record>();
		}
	}
}

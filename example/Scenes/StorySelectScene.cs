/*
 * Builds the chapter list: ten triggers, Story1 to Story10, in the scroll view's Content, labelled
 * 第1話 to 第10話. Each trigger stores its name in DataManager on release and then loads Talk.
 */
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// StorySelect: the ten chapters in a scroll view, and the next unlock condition.
		static void BuildStorySelect()
		{
			Common();
			GameObject canvas = Ui.Node(null, "Canvas");
			Transform panel = Ui.Node(canvas.transform, "Panel").transform;
			Transform content = Ui.Node(Ui.Node(Ui.Node(panel, "Scroll View").transform, "Viewport").transform, "Content").transform;
			for (int i = 1; i <= 10; i++)
			{
				// Each pass gets a fresh story, so Story3's trigger stores Story3 rather than the
				// last value.
				string story = "Story" + i;
				GameObject chapter = Ui.Trigger(content, story, delegate
				{
					SingletonMonoBehaviour<DataManager>.Instance.SetStoryName(story);
					SingletonMonoBehaviour<SceneJump>.Instance.LoadScene("Talk");
				});
				Ui.Label(chapter.transform, "Text", "第" + i + "話");
				Ui.Label(chapter.transform, "New", "New");
			}
			Ui.Label(Ui.Img(panel, "SelectBackGround").transform, "Text");
			Jump(panel, "Back", "Menu");
			canvas.AddComponent<StorySelect>();
		}
	}
}

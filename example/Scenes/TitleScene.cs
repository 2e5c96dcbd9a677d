/*
 * Builds the title screen. The Title script on the Canvas drives the credit popup, Start jumps to
 * Menu through SceneJump, and Splash is a direct Canvas child added after Panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		// Title: scrolling backgrounds, the blinking Start, credits, the banner and the splash on top.
		static void BuildTitle()
		{
			Common();
			Ui.Node(null, "AdfurikunUtility").AddComponent<AdfurikunUtility>();
			GameObject canvas = Ui.Node(null, "Canvas");
			Transform panel = Ui.Node(canvas.transform, "Panel").transform;
			GameObject bg = Ui.Node(panel, "BackGround");
			bg.AddComponent<RawImage>();
			bg.AddComponent<ScrollBG>();
			GameObject cloud = Ui.Node(panel, "Cloud");
			cloud.AddComponent<RawImage>();
			cloud.AddComponent<SpriteRepeat>();
			Title title = canvas.AddComponent<Title>();
			GameObject start = Jump(panel, "Start", "Menu");
			Ui.Img(start.transform, "Tap").AddComponent<TapAnim>();
			Ui.Btn(panel, "Credit", delegate { title.SetCredit(true); });
			GameObject credit = Ui.Img(panel, "CreditPopup");
			Ui.Btn(credit.transform, "Close", delegate { title.SetCredit(false); });
			Ui.Img(canvas.transform, "Splash").AddComponent<Splash>();
			// The popup is hidden once its Close button exists; Credit and Close switch it through
			// SetCredit with true and false.
			credit.SetActive(false);
		}
	}
}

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
	}
}

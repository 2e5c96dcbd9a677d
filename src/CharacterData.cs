using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表情。Tutorial は数値で渡す。
/// </summary>
public static class FACE
{
	public const int NORMAL = 0;
	public const int BIG_SAD = 1;
	public const int SAD = 2;
	public const int HAPPY = 3;
}

/// <summary>
/// 役職。Tutorial は数値で渡す。
/// </summary>
public static class POSITION
{
	public const int OTHER = 0;
	public const int NAPOLEON = 1;
	public const int ADJUTANT = 2;
}

/// <summary>
/// One seat at the table (Canvas/Panel/CharacterData/PlayerN): the character's face on
/// Canvas/Panel/Face/PlayerN, the name, and its colour by role.
/// </summary>
public class CharacterData : MonoBehaviour
{
	// FACE の値から顔シートのコマへ: NORMAL 0, BIG_SAD 2, SAD 3, HAPPY 1
	static readonly int[] faceCell = new int[] { 0, 2, 3, 1 };

	Image face;
	Sprite[] faceSprite;

	public void SetPlayerNum(int id)
	{
		Data data = new Data();
		face = GameObject.Find("Canvas/Panel/Face/" + name).GetComponent<Image>();
		faceSprite = Resources.LoadAll<Sprite>("Image/Talk/Character/Face/" + data.CharacterImage(id));
		face.sprite = faceSprite[0];
	}

	public void SetFace(int f)
	{
		face.sprite = faceSprite[faceCell[f]];
	}

	public void SetName(string s)
	{
		transform.FindChild("Name").GetComponent<Text>().text = s;
	}

	//ナポレオンと副官は赤、それ以外は青
	public void SetPosition(int p)
	{
		transform.FindChild("Name").GetComponent<Text>().color = p == POSITION.OTHER ? Color.blue : Color.red;
	}
}

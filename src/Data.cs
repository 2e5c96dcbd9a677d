/*
 * Maps a character index 0 to 6 to fixed per-character strings and a tint color. The CHARACTER
 * overloads cast to int and reuse the same tables. GetCharacterID inverts the CharacterImage keys
 * back to the index. An id outside 0 to 6 matches no case, so it yields an empty string or white.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data
{
	static Dictionary<string, int> dl;

	/// <summary>
	/// Returns the ASCII key for an id; there is no default case, so an unknown id gives
	/// string.Empty.
	/// </summary>
	public string CharacterImage(int id)
	{
		string str = string.Empty;
		switch (id)
		{
			case 0:
			{
				str += "Itiro";
				break;
			}
			case 1:
			{
				str += "Misa";
				break;
			}
			case 2:
			{
				str += "Santa";
				break;
			}
			case 3:
			{
				str += "Mutugi";
				break;
			}
			case 4:
			{
				str += "Yuzuru";
				break;
			}
			case 5:
			{
				str += "Soneko";
				break;
			}
			case 6:
			{
				str += "Thomas";
				break;
			}
		}
		
		return str;
	}

	/// <summary>
	/// The cast means the enum's underlying values must follow the same 0 to 6 ordering as the int
	/// switch.
	/// </summary>
	internal string CharacterImage(CHARACTER id)
	{
		return CharacterImage((int)id);
	}

	/// <summary>
	/// Katakana display name, indexed in the same order as CharacterImage.
	/// </summary>
	public string GetCharacterName(int id)
	{
		string str = string.Empty;
		switch (id)
		{
			case 0:
			{
				str += "イチロ";
				break;
			}
			case 1:
			{
				str += "ミサ";
				break;
			}
			case 2:
			{
				str += "サンタ";
				break;
			}
			case 3:
			{
				str += "ムツギ";
				break;
			}
			case 4:
			{
				str += "ユズル";
				break;
			}
			case 5:
			{
				str += "ソネコ";
				break;
			}
			case 6:
			{
				str += "トマス";
				break;
			}
		}

		return str;
	}

	internal string GetCharacterName(CHARACTER id)
	{
		return GetCharacterName((int)id);
	}

	/// <summary>
	/// Inverse of CharacterImage, for example "Misa" gives 1. Any unknown, null or differently
	/// cased name falls through to the initial 0, which cannot be told apart from the first
	/// character.
	/// </summary>
	public int GetCharacterID(string name)
	{
		int id = 0;
		switch (name)
		{
			case "Itiro":
			{
				id = 0;
				break;
			}
			case "Misa":
			{
				id = 1;
				break;
			}
			case "Santa":
			{
				id = 2;
				break;
			}
			case "Mutugi":
			{
				id = 3;
				break;
			}
			case "Yuzuru":
			{
				id = 4;
				break;
			}
			case "Soneko":
			{
				id = 5;
				break;
			}
			case "Thomas":
			{
				id = 6;
				break;
			}
		}
		return id;
	}

	/// <summary>
	/// Full name in Japanese script, same index order.
	/// </summary>
	public string GetFullName(int id)
	{
		string str = string.Empty;
		switch (id)
		{
			case 0:
			{
				str += "村戸田一路";
				break;
			}
			case 1:
			{
				str += "月原ミサ";
				break;
			}
			case 2:
			{
				str += "番井三太";
				break;
			}
			case 3:
			{
				str += "浅野六次";
				break;
			}
			case 4:
			{
				str += "緒譲";
				break;
			}
			case 5:
			{
				str += "天図素猫";
				break;
			}
			case 6:
			{
				str += "久米福トマス";
				break;
			}
		}

		return str;
	}

	/// <summary>
	/// Uppercase romanized full name, same index order.
	/// </summary>
	public string GetEnglishFullName(int id)
	{
		string str = string.Empty;
		switch (id)
		{
			case 0:
			{
				str += "MURATODA ICHIRO";
				break;
			}
			case 1:
			{
				str += "TSUKIHARA MISA";
				break;
			}
			case 2:
			{
				str += "TSUGAI SANTA";
				break;
			}
			case 3:
			{
				str += "ASANO MUTSUGI";
				break;
			}
			case 4:
			{
				str += "ITOGUCHI YUZURU";
				break;
			}
			case 5:
			{
				str += "AMAZU SONEKO";
				break;
			}
			case 6:
			{
				str += "KUMEFUKU THOMAS";
				break;
			}
		}

		return str;
	}

	/// <summary>
	/// Channels are 0 to 255 values divided by 255 into Unity's 0 to 1 range, for example 221/255 ≈
	/// 0.867. An unknown id keeps the opaque white set above.
	/// </summary>
	public Color GetCharacterColor(int id)
	{
		Color col = new Color(1, 1, 1);
		switch (id)
		{
			case 0:
			{
				col = new Color(221.0f / 255.0f, 221.0f / 255, 221.0f / 255);
				break;
			}
			case 1:
			{
				col = new Color(252.0f / 255, 214.0f / 255, 245.0f / 255f);
				break;
			}
			case 2:
			{
				col = new Color(240.0f / 255, 192.0f / 255, 191.0f / 255);
				break;
			}
			case 3:
			{
				col = new Color(189.0f / 255, 226.0f / 255, 237.0f / 255);
				break;
			}
			case 4:
			{
				col = new Color(212.0f / 255, 234.0f / 255, 191.0f / 255);
				break;
			}
			case 5:
			{
				col = new Color(245.0f / 255, 243.0f / 255, 178.0f / 255);
				break;
			}
			case 6:
			{
				col = new Color(251.0f / 255, 210.0f / 255, 179.0f / 255);
				break;
			}
			
		}

		return col;
	}

	/// <summary>
	/// Hard-coded count that must match the cases in every switch above; adding a character means
	/// updating all of them.
	/// </summary>
	public int GetCharacterNum()
	{
		return 7;
	}

}

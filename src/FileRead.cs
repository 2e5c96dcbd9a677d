/*
 * Reads text from a bundled Resources asset or from a UTF-8 file in the persistent data folder.
 */
using UnityEngine;

using System.IO;
using System.Text;

public class FileRead : MonoBehaviour {
	public string ResourcesRead (string st) {
		TextAsset textAsset = Resources.Load<TextAsset>(st);
		string load_data = textAsset.text;
		return(load_data);
	}
	public string DataRead (string st) {
		string text = string.Empty;
		FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/" + st);
		try {
			using(StreamReader streamReader = new StreamReader(fileInfo.OpenRead(),Encoding.UTF8)) {
				text = streamReader.ReadToEnd();
			}
		} catch(System.Exception) {
			text += SetDefaultText();
		}
		return text;
	}

	string SetDefaultText () {
		string text = "";
		text += "C#あ\n";
		return text;
	}
}

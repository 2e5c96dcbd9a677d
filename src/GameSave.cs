/*
 * Saves the current game to GameData.csv in the persistent data folder and tells DataManager
 * whether a save exists. Start must run before FileOutput or DataDelete, because it fills in the
 * file path and the GameManager those methods use. FileOutput reads card objects under the Canvas
 * player panels plus the turn and Napoleon state from GameManager, and writes one labelled CSV row
 * per item. DataDelete removes the file and clears the save flag.
 */
using UnityEngine;
using System.IO;
public class GameSave : MonoBehaviour {
	string dataPath ;
	GameManager gameManager;
	void Start(){
		gameManager = this.GetComponent<GameManager> ();
		dataPath= Application.persistentDataPath + "/GameData.csv" ;

	}

	/// <summary>
	/// Rows are written in a fixed order: five Have rows, five Get rows, one FieldCard row, then
	/// Napoleon, NapoleonSelect and a final Turn row with no newline. Each card is written as
	/// suit_rank.
	/// </summary>
	public void FileOutput(){
		File.Delete(dataPath);	
		StreamWriter sw =new StreamWriter (dataPath);
		int[] characterID=gameManager.GetCharacterID ();
		for (int i = 0; i < 5; i++) {
			string write = "Player"+(i+1).ToString()+"Have:,"+characterID[i]+",";
			foreach(Transform t in GameObject.Find("Canvas/Panel/CharacterData/Player"+(i+1)+"/HaveCard").transform){
				CardData card=t.GetComponent<CardData>();
				write=write+card.GetSuit()+"_"+card.GetRank()+",";
			}
			// Drops the trailing comma, so "Player1Have:,3,0_5," becomes "Player1Have:,3,0_5". A
			// player with no cards keeps the row as label plus character ID.
			write = write.Remove (write.Length - 1);
			sw.Write(write+"\n");
		}
		for (int i = 0; i < 5; i++) {
			string write = "Player"+(i+1).ToString()+"Get:,";
			foreach(Transform t in GameObject.Find("Canvas/Panel/CharacterData/Player"+(i+1)+"/GetCard").transform){
				CardData card=t.GetComponent<CardData>();
				write=write+card.GetSuit()+"_"+card.GetRank()+",";
			}
			// With no captured cards, this strips the comma after the "Get:" label.
			if (write.Length > 0) {
				write = write.Remove (write.Length - 1);
			}
			sw.Write(write+"\n");
		}
		string wr = "FieldCard:,";
		for (int i=0; i<5; i++) {
			if(GameObject.Find ("Canvas/Panel/PlayerCard/Player" + (i + 1) + "/Card")){
				CardData card=GameObject.Find ("Canvas/Panel/PlayerCard/Player" + (i + 1) + "/Card").GetComponent<CardData> ();
				wr=wr+card.GetSuit()+"_"+card.GetRank()+",";
			}else{
				// "0_0" marks an empty field slot, so the row always holds five entries in player
				// order.
				wr=wr+"0_0"+",";
			}
		}
		if (wr.Length > 0) {
			wr = wr.Remove (wr.Length - 1);
		}
		sw.Write (wr + "\n");
		sw.Write ("Napoleon:," + gameManager.GetNapoleonNum () + "," + gameManager.GetAdjutantNum ()+"\n");
		int[] napoleonSelect = new int[4];
		gameManager.GetNapoleonSelect (out napoleonSelect [0], out napoleonSelect [1], out napoleonSelect [2], out napoleonSelect [3]);
		sw.Write ("NapoleonSelect:," + napoleonSelect [0] + "_" + napoleonSelect [1] + "," + napoleonSelect [2] + "_" + napoleonSelect [3] + "\n");
		sw.Write ("Turn:," + gameManager.GetTurn () + "," + gameManager.GetTurnPlayer () + "," + gameManager.GetFound());
		sw.Close ();
		Debug.Log ("出力しました");

		// The save flag is set only after the writer is closed, so it follows a complete write.
		SingletonMonoBehaviour<DataManager>.Instance.SetIsDataSave (true);

	}

	public void DataDelete(){
		File.Delete (dataPath);
		SingletonMonoBehaviour<DataManager>.Instance.SetIsDataSave (false);
	}
}

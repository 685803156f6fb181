/*
 * Loads Data/ART_DATA on Awake, keeps the object across scene loads and indexes the tab-separated
 * rows by their second column.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSVParser : MonoBehaviour {
	private Hashtable hashTableList;

	private bool Flag = false;

	void Awake () {

		DontDestroyOnLoad(gameObject);

		hashTableList = new Hashtable();

		TextAsset Asset = null;

		Asset = (TextAsset)Resources.Load("Data/ART_DATA", typeof(TextAsset));

		string data = string.Empty;
		data = "" + Asset.text;

		string[] lines = data.Split('\n');

		string[] lines2 = null;
		//parse
		for ( int i = 1; i < lines.Length; i++ ){
			lines2 = lines[i].Split('\t');
			if(lines2.Length < 2) continue;

			if(!hashTableList.ContainsKey(lines2[1])) {
				hashTableList.Add(lines2[1], lines2);
			}
		}
	}

	public Hashtable GetArtHashTable() {
		return hashTableList;
	}
}

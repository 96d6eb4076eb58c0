/*
 * Editor utility run from the context menu. For each entry, it adds start to the number in the
 * name of each numerically named .txt file in a folder under the data path.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;


public class Rename : MonoBehaviour {

	[System.Serializable]
	public class RenameStr
	{
		public string path;
		public int start;
	}
	public RenameStr[] renameStr;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	[ContextMenu("test")]
	public void RenameAll()
	{
		foreach(RenameStr rs in renameStr)
		{
			string path = Application.dataPath + rs.path;
			string[] files = Directory.GetFiles(path, "*.txt");
			Dictionary<int, string> fileInfoDic = new Dictionary<int, string>();
			foreach(string f in files)
			{
				string name = Path.GetFileNameWithoutExtension(f);
				int index;
				int.TryParse(name, out index);
				// Names that fail to parse or parse as 0 are skipped, and for a duplicate number
				// the first file is kept.
				if(index != 0 && !fileInfoDic.ContainsKey(index))
				{
					fileInfoDic.Add(index, f);
				}
			}
			// Positive shifts move the highest number first. For example, start 2 on files 1, 2
			// and 3 moves 3 to 5, 2 to 4, then 1 to 3, so no target name is still taken.
			foreach(KeyValuePair<int,string> kv in fileInfoDic.OrderBy(k => rs.start > 0 ? -k.Key : k.Key))
			{
				int index = kv.Key + rs.start;
				string newName = Path.Combine(path, index + ".txt");
				File.Move(kv.Value, newName);
				Debug.Log("old file name : " + kv.Value + "\t new file name : " + newName);
			}
		}
	}
}

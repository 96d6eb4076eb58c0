/*
 * Lets a tester type a level name into a label, download that level's text file into a folder
 * under the persistent data path, and then open the Game scene in test mode on that file.
 * StartGame builds the same path on its own, so it expects DownLoad to have written the file
 * first.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class TestScene : MonoBehaviour 
{
	public UILabel label;
	public UILabel Result;

	void Start()
	{
	}


	void Update()
	{
	}

	public void StartGame()
	{
        Debug.Log("1");

		// An empty name stops here, before test mode or any PlayerPrefs key is set.
		if (label.text == string.Empty) 
		{
			return;
		}

		string filename = label.text;
		Constants.TestMode = true;
		PlayerPrefs.SetString("LevelName",filename);
		string path = Application.persistentDataPath + "/Resources/Level_web/";
		string filePath = path + filename + ".txt";

		PlayerPrefs.SetString("FilePath",filePath);
        
		Application.LoadLevel("Game");
	}

	public void DownLoad()
	{
		string fileName = label.text;
		StartCoroutine(Load(fileName));
	}

	IEnumerator Load(string fileName)
	{
		WWW www = new WWW("http://levels.example/" + fileName + ".txt");

		// Waits until the request finishes, so the code below runs only once a response or an
		// error has arrived.
		yield return www;

		Result.text = string.Empty;

		if (string.IsNullOrEmpty(www.error))
		{
			string content = www.text;

			string path = Application.persistentDataPath + "/Resources/Level_web/";

			if (Directory.Exists(path) == false)
			{
				Directory.CreateDirectory(path);
			}
			byte[] dataArr = System.Text.Encoding.Default.GetBytes(content);

			string filePath = path + fileName + ".txt";

			PlayerPrefs.SetString("FilePath",filePath);
			
			// Deleting first and then using FileMode.Create replaces any earlier copy of the same
			// level.
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			FileStream fs = new FileStream(filePath,FileMode.Create);
			fs.Write(dataArr,0,dataArr.Length);
			fs.Close();

			Result.text = "Download Success";
		}
		else
		{
			Result.text = "File not found";

			Debug.LogError("error:" + www.error);
		}

	}
}

/*
 * Fetches a user profile when the scene starts, maps the JSON reply onto Person and Info through
 * JsonManager, and keeps the reply's msg, or the network error text, in laTxt. OnGUI draws laTxt
 * each frame, so whichever callback ran last decides what is shown.
 */
using UnityEngine; 

using System.Collections;

using LitJson;


/// <summary>
/// LitJson fills these public fields, and items through its property, by matching JSON member
/// names.
/// </summary>
public class Info

{

	private ArrayList Items;

	public uint userid;

	public string nick;

	public int sex;

	public string icon;

	public string address;

	public int stone;

	public double leyuan;

	public bool isvarify;

    public ArrayList items
    {
        get { return Items; }
        set { Items = value; }
    }

}

public class Person

{

	public int result;

	public string msg;

	public Info userdetail;

}

public class JsonManager
{
    public static T DeserialiseFromJson<T>(string jsonstr) where T : class
	
	{
		// Null or empty text yields null instead of a parsed object.
		if (string.IsNullOrEmpty(jsonstr))
            return null;
		
		// NUL and newline characters are removed before JsonMapper reads the text.
		jsonstr = jsonstr.Replace ("\0", System.String.Empty);
		
		jsonstr = jsonstr.Replace ("\n", System.String.Empty);
		
			
		return JsonMapper.ToObject<T> (jsonstr);
     } 
   
	public static string SerialiseToJson(object obj)
    
	{
        // A null object serialises to an empty JSON object rather than reaching JsonMapper.
        if (obj==null)
			return "{}";
        
		return JsonMapper.ToJson(obj);
    }
}

public class httptest: MonoBehaviour
{
	
	public string laTxt;
	
	private string url = "http://h.example/gamehall_test0236/forjson/userdetail.aspx?lxt=" + "YOUR_LOGIN_TOKEN";
	
	void Start()
	{
		
		HttpManager httpHandle = GameObject.Find("HttpManager").GetComponent<HttpManager>();
		
		httpHandle.AddDownRequest(url, httpDownHandle, errHandle, "hehe");
		
	}

	public void httpDownHandle(WWW wwwParam, object customParam)
	{
		
		Person ht = JsonManager.DeserialiseFromJson<Person> (wwwParam.text);
		if (ht == null) return;
		
		laTxt = ht.msg;
		
		print (ht.msg);
		
	}
	
	public void errHandle(WWW www)
	{
		
		int netCode = HttpManager.translateNetCode (www);
		
		print ("code: " + netCode + " ,message: " + www.error);
		
		laTxt = www.error;
		
	}
	
	void OnGUI()
	{
		
		GUI.Label(new Rect(110,10,100,200),laTxt);
		
		if (GUI.Button(new Rect(10,150,50,50), "open"))
			
		{
			
			Application.OpenURL(Application.dataPath + "/Assets/bin/Data/splash.png");
			
		}
		
		if (GUI.Button(new Rect(150,150,50,50), "webview"))
		
		{
			
			// Loads the scene at build index 1.
			Application.LoadLevel(1);
			
		}
		
		GUI.Button(new Rect(300, 100, 50, 50), "openApp");
		
	}
	
}

/*
 * Debug helper kept as one instance across scene loads. The first copy survives and renames
 * itself, later copies destroy themselves, and function keys turn profiler logging on and off.
 */
using UnityEngine;

public class ProfilerTest : MonoBehaviour {

	void Start()
	{
		if(instance == null)
		{
			instance = this;
			instance.name = "ProfilerTest";
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	// Update is called once per frame
	
    static ProfilerTest instance = null;
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.F1))
		{
			Log();
		}
		
		if (Input.GetKeyDown(KeyCode.F2))
		{
			DisableLog();
		}
		
		if (Input.GetKeyDown(KeyCode.F4))
		{
			Sample();
		}
		
		if (Input.GetKeyDown(KeyCode.F5))
		{
			EndSample();
		}
	}

	public void Log()
	{
		// F1 sends profiler data to this log file, while F4 and F5 only print a marker.
		Profiler.logFile = "mylog.log";
		Profiler.enabled = true;
		Debug.LogWarning ("-------------- Log");
	}

	public void DisableLog()
	{
		Profiler.enabled = false;
		Debug.LogWarning ("-------------- DisableLog");
	}

	public void Sample()
	{
		Debug.LogWarning ("-------------- Sample");
	}

	public void EndSample()
	{
		Debug.LogWarning ("-------------- EndSample");
	}
}

/*
 * Splash screen: widens the camera view on narrow screens, then loads Menu after animTime seconds.
 */
using UnityEngine;

public class LaunchScene : MonoBehaviour
{
    public float animTime;
    // Use this for initialization
    void Start()
    {
        // Aspect is divided by 0.6, so a 720×1280 screen gives 0.9375 and the camera size grows by
        // about 6.7%.
        float ratio = (float)Screen.width / Screen.height / 0.6f;
        if (ratio < 1 && ratio > 0)
        {
            Camera.main.orthographicSize /= ratio;
        }
        Invoke("LoadNextSecne",animTime);
    }
    
    
    void Update()
    {
        
    }

    void OnDestroy()
    {
    }

    void OnGUI()
    {

    }

    void LoadNextSecne()
    {
        Application.LoadLevelAsync("Menu");
    }
}

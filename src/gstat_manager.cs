/*
 * Keeps one analytics sender alive across scenes and lets any code log events through the static
 * SetEventFirstLaunch. Quitting or pausing the app logs the active scene name.
 */
using UnityEngine;

public class gstat_manager : MonoBehaviour {

    public static CGoogleAnalytics ga;

    public CGoogleAnalytics gas;

    public static void SetEventFirstLaunch(string Label, string Action)
    {
        // Events are dropped until Awake has stored gas, and whenever gas is null.
        if (ga != null)
        {
            ga.analytics.TrackEvent("FirstLaunchCategory", Label, Action, 0);
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        ga = gas;
    }

	// Use this for initialization
	void Start () {

        


	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnApplicationQuit()
    {
        SetEventFirstLaunch(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "ExitGameEvent");
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
            SetEventFirstLaunch(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "PauseGameEvent");
    }
}

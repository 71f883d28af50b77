/*
 * Creates a single CallAndroidUtil on first access. It fetches the Unity player's current activity
 * once, and CallAndroid then invokes a no-argument method of that activity by name.
 */
using UnityEngine;

/// <summary>
/// Calls a method of the game's Android activity by name.
/// </summary>
public class CallAndroidUtil
{
    private static CallAndroidUtil _instance;

    public static CallAndroidUtil GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CallAndroidUtil();
            }
            return _instance;
        }
    }

    AndroidJavaObject jo;

    private CallAndroidUtil()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void CallAndroid(string name)
    {
        jo.Call(name);
    }
}

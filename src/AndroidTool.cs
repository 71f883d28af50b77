/*
 * Bridges Unity to the Android activity through a lazily created singleton that survives scene
 * loads. Ad, support, game-list, hide and quit requests become Java method calls on the current
 * activity. CallAdEvent stores a callback in the slot for an AndroidToolEnum value and requests
 * the video ad, passing that slot's number as a string. AdSuccessCallBack takes that string back,
 * finds the slot and invokes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public enum AndroidToolEnum
{
    None,
    START_GAME,
    LEVEL_COMPLETE,
    LEVEL_NOT_COMPLETE,
    GET_GIF,
    LEVEL_REVIE,
    ADD_GOLD,

}

public class AndroidTool : MonoBehaviour
{
    public delegate void AdCallBack();
    private static AndroidTool _single;
    private static string objName = "AndroidObj";
    /// <summary>
    /// The getter builds a GameObject and adds this component. Awake runs inside AddComponent, so
    /// the dictionary and the Java handles exist before the instance is returned.
    /// </summary>
    public static AndroidTool single
    {
        get
        {
            if (_single == null)
            {
                GameObject gameObject = new GameObject(objName);
                _single = gameObject.AddComponent<AndroidTool>();
                DontDestroyOnLoad(gameObject);
            }
            return _single;
        }
    }
    /// <summary>
    /// Js Java 名字
    /// </summary>
    private static string gameVideo1 = "GameVideo1";
    private static string gameVideo2 = "ChaPing";
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    /// <summary>
    /// Keyed by each enum member's int value. Awake gives every member a null slot, so a lookup for
    /// any member finds a key.
    /// </summary>
    Dictionary<int, Delegate> actions;
    void Awake()
    {
        actions = new Dictionary<int, Delegate>();
        Array arr = Enum.GetValues(typeof(AndroidToolEnum));
        foreach (int j in arr)
        {
            actions.Add(j, null);
        }
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

    }

    public void CallAdEvent(AndroidToolEnum type, AdCallBack callBack)
    {
        // Assignment replaces any callback already in the slot rather than adding to it.
        actions[(int)type] = callBack;
        ShowVideoAd(type);
    }
    void ShowVideoAd(AndroidToolEnum i = AndroidToolEnum.None)
    {
        int iVal = (int)i;
        Debug.Log($"视频广告{i}");
        jo.Call(gameVideo1, iVal.ToString());
    }
    public void ShowInterstitialAd()
    {
        Debug.Log($"插屏广告");
        jo.Call(gameVideo2);
    }

    public void KeFu()
    {
        Debug.Log($"Kefu");
        jo.Call("KeFu");
    }

    public void MoreGame()
    {
        Debug.Log($"MoreGame");
        jo.Call("MoreGame");
    }

    public void Hide()
    {
        Debug.Log($"Hide");
        jo.Call("Hide");
    }
    public void QuitGame()
    {
        Debug.Log($"QuitGame");
        jo.Call("QuitGame");
    }


    /// <summary>
    /// 广告回调
    /// </summary>
    void AdSuccessCallBack(string iStr = "0")
    {
        // Example: "2" parses to LEVEL_COMPLETE and runs that slot's callback. A non-numeric
        // string makes int.Parse throw, and a number outside the enum has no key.
        int intype = int.Parse(iStr);
        if (actions[intype] == null)
        {
            throw new Exception($"此委托没有数据{(AndroidToolEnum)intype}");
        }
        ((AdCallBack)actions[intype]).Invoke();
    }

    public void RemoveEvent(AndroidToolEnum type, AdCallBack callBack)
    {
        // Delegate subtraction leaves the slot unchanged if callBack is not in it, and sets the
        // slot to null when callBack was its only target.
        actions[(int)type] = (AdCallBack)actions[(int)type] - callBack;
    }
}

/*
 * Two methods pass a fixed name to CallAndroidUtil.GetInstance.CallAndroid, and DiYiCiYinSi stores
 * 2 under the player pref of the same name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class yszc : MonoBehaviour
{
    private void Awake()
    {

    }
    void Start()
    {

    }

    void Update()
    {

    }

    public void moreGame()
    {
        CallAndroidUtil.GetInstance.CallAndroid("moreGame");
    }

    public void yinsi()
    {
        CallAndroidUtil.GetInstance.CallAndroid("yinsi");
    }

    public void DiYiCiYinSi()
    {
        PlayerPrefs.SetInt("DiYiCiYinSi", 2);
    }
}

/*
 * Shows a preview of the selected skin under this object. It reads the skin prefabs from the
 * GameManager object and builds the one stored under CurSkin, and button handlers update the
 * stored choice and rebuild. Each rebuild destroys the current children, instantiates the chosen
 * prefab, strips certain named children and parents the copy here.
 */
using UnityEngine;

public class SkinPlace : MonoBehaviour
{
    GameObject[] skins;

    // Use this for initialization
    void Start()
    {
        skins = GameObject.Find("GameManager").GetComponent<GameManager>().Skins;

        // GetInt returns 0 when the key is absent, so skin 0 is the default.
        PlaceSkin(PlayerPrefs.GetInt("CurSkin"));
    }

    public void RefreshSkin(GameObject btn)
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        // The button's name must parse as an integer that is a valid index into skins.
        int num = int.Parse(btn.name);

        PlayerPrefs.SetInt("CurSkin", num);

        PlaceSkin(num);
    }

    public void RefreshSkinHat(GameObject btn)
    {
        CallAndroidUtil.GetInstance.CallAndroid("chaping");
        GameObject.Find("s_click").GetComponent<AudioSource>().Play();

        int num = int.Parse(btn.name);

        PlayerPrefs.SetInt("CurHat", num);

        // Only CurHat changes here, and PlaceSkin itself never reads it.
        PlaceSkin(PlayerPrefs.GetInt("CurSkin"));
    }


    public void PlaceSkin(int num)
    {
        foreach (Transform o in transform)
        {
            // Destroy takes effect at the end of the frame, so the old preview briefly coexists
            // with the new one.
            Destroy(o.gameObject);
        }
        GameObject skin = Instantiate(skins[num], transform.position, transform.rotation);

        foreach (Transform o in skin.transform)
        {
            if (o.name == "downCircle")
            {
                Destroy(o.gameObject);
            }
            if (o.name == "wayCircle")
            {
                Destroy(o.gameObject);
            }
            if (o.name == "RefreshSlash")
            {
                Destroy(o.gameObject);
            }
            if (o.name == "RefreshKiller")
            {
                Destroy(o.gameObject);
            }
            if (o.name == "deadAnim")
            {
                Destroy(o.gameObject);
            }
            if (o.name == "playerName")
            {
                Destroy(o.gameObject);
            }
        }

        skin.transform.parent = transform;
    }
}

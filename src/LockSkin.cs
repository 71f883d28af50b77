using UnityEngine;

/// <summary>
/// The lock over a skin or hat grid element (named by its index, under skinScreen or hatScreen):
/// hidden once that skin or hat is unlocked.
/// </summary>
public class LockSkin : MonoBehaviour
{
    public void Start()
    {
        string key = "Skin";
        if (transform.parent.parent.name == "hatScreen")
        {
            key = "Hat";
        }

        if (PlayerPrefs.GetInt(key + transform.parent.name) == 1)
        {
            gameObject.SetActive(false);
        }
    }
}

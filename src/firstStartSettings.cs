/*
 * On first launch, detected by FirstStart reading 0 when unset, writes default player prefs,
 * including 300 gold. It then sets FirstStart to 1 so later launches skip this.
 */
using UnityEngine;

public class firstStartSettings : MonoBehaviour
{
    private void Awake()
    {
        if(PlayerPrefs.GetInt("FirstStart") == 0)
        {
            PlayerPrefs.SetString("Nickname", "我");

            PlayerPrefs.SetInt("CurrentStage", 1);

            PlayerPrefs.SetInt("Skin0", 1);

            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("Hat0", 1);
            PlayerPrefs.SetInt("Hat3", 0);

            PlayerPrefs.SetInt("Gold", 300);

            PlayerPrefs.SetInt("FirstStart", 1);
        }
    }

    void Update()
    {
    }

}

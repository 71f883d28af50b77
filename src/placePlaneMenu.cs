using UnityEngine;
using UnityEngine.SceneManagement;

public class placePlaneMenu : MonoBehaviour
{
    void Start()
    {
        // Hidden 99999 to the right until SetPlayerText moves it back. Each call shifts it left
        // once more.
        transform.Translate(Vector3.right * 99999);
    }

    public void SetPlayerText(int place, string nickname, int kills, bool bot)
    {
        transform.Translate(-Vector3.right * 99999);

        foreach(Transform skin in transform)
        {
            if(skin.name == "t_num")
            {
                skin.GetComponent<UnityEngine.UI.Text>().text = "" + place;
            }

            if (skin.name == "t_playerName")
            {
                skin.GetComponent<UnityEngine.UI.Text>().text = nickname;
            }

            if (skin.name == "t_playerKills")
            {
                skin.GetComponent<UnityEngine.UI.Text>().text = "" + kills;
            }
        }

        if(bot == false)
        {
            // The human player's row gets a black background.
            GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 1);
        }
    }
}

/*
 * Shows one row of a results table, hidden until SetPlayerText is called. The row starts shifted
 * 99999 units to the right and moves back when filled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class placePlaneMenu : MonoBehaviour
{
    void Start()
    {
        transform.Translate(Vector3.right * 99999);
    }

    public void SetPlayerText(int place, string nickname, int kills, bool bot)
    {
        // Each call moves the row back by the same amount as Start, so only the first call returns
        // it to its original place.
        transform.Translate(-Vector3.right * 99999);

        foreach(Transform child in transform)
        {
            if(child.name == "t_num")
            {
                child.GetComponent<UnityEngine.UI.Text>().text = "" + place;
            }

            if (child.name == "t_playerName")
            {
                child.GetComponent<UnityEngine.UI.Text>().text = nickname;
            }

            if (child.name == "t_playerKills")
            {
                child.GetComponent<UnityEngine.UI.Text>().text = "" + kills;
            }
        }

        if(bot == false)
        {
            // Rows for human players get an opaque black background, and bot rows keep their
            // existing color.
            GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 1);
        }
    }
}

/*
 * ShowRewardWindow moves the window to its parent's origin and hides the decline button. Update
 * shows the button again about 1.5 seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class rewardedWindow : MonoBehaviour
{
    public GameObject b_nothx;

    private float timer;

    private void ShowRewardWindow()
    {
        transform.localPosition = Vector3.zero;

        // A small positive value starts the count, since Update ticks only while timer is above 0.
        timer = 0.01f;

        b_nothx.active = false;
    }

    private void Update()
    {
        if(timer > 0)
        {
            timer += Time.deltaTime;
            if(timer > 1.5f)
            {
                b_nothx.active = true;
                timer = 0;
            }
        }
    }
}

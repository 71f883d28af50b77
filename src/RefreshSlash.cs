/*
 * Fills a bar with Controll.ad_temp over attackDelay, following the hero until the fill reaches 1.
 */
using UnityEngine;

public class RefreshSlash : MonoBehaviour
{
    GameObject hero, par;

    private void Awake()
    {
        hero = transform.parent.parent.gameObject;
        par = transform.parent.gameObject;
    }

    void Update()
    {
        if (hero.GetComponent<Controll>())
        {
            float maxTime = hero.GetComponent<Controll>().attackDelay;
            // Example: ad_temp 0.25 with attackDelay 1 gives fill 0.25, so the bar is a quarter
            // wide.
            float fill = hero.GetComponent<Controll>().ad_temp * (1f / maxTime);
            transform.localScale = new Vector3(fill, 1, 1);
            if (fill >= 1)
            {
                par.transform.localPosition = new Vector3(999, 999, 999);
                return;
            }
            par.transform.position = hero.transform.position;
        }
    }
}

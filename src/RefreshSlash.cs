using UnityEngine;

/// <summary>
/// Cooldown bar: width is ad_temp / attackDelay, hidden once it reaches 1.
/// </summary>
public class RefreshSlash : MonoBehaviour
{
    GameObject hero, par;

    private void Awake()
    {
        hero = transform.parent.transform.parent.transform.gameObject;
        par = transform.parent.transform.gameObject;
    }

    void Update()
    {
        if (hero.GetComponent<Controll>())
        {
            float lm = hero.GetComponent<Controll>().attackDelay;
            // E.g. ad_temp 0.25 with attackDelay 0.5 gives half width.
            float ps = hero.GetComponent<Controll>().ad_temp * (1f / lm);
            transform.localScale = new Vector3(ps, 1, 1);
            if (ps >= 1)
            {
                par.transform.localPosition = new Vector3(999, 999, 999);
                return;
            }
            par.transform.position = hero.transform.position;
        }
    }
}

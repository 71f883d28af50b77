/*
 * Sizes a bar from the grandparent's Controll attack counter, showing it at the hero only while
 * iAttack is positive.
 */
using UnityEngine;

public class RefreshKiller : MonoBehaviour {
    GameObject hero, par;

    private void Awake()
    {
        hero = transform.parent.parent.gameObject;
        par = transform.parent.gameObject;
        // The parent stays out at 999 until a positive fill makes Update bring it to the hero.
        par.transform.localPosition = new Vector3(999, 999, 999);
    }

    void Update()
    {
        if (hero.GetComponent<Controll>())
        {
            float maxTime = hero.GetComponent<Controll>().iAttackMax;
            if (maxTime > 0)
            {
                // Example: iAttack 3 and iAttackMax 6 give fill 0.5 and an x scale of 0.51. The
                // maxTime guard avoids dividing by zero.
                float fill = hero.GetComponent<Controll>().iAttack * (1f / maxTime);
                transform.localScale = new Vector3(0.01f + fill, 1, 1);
                if (fill <= 0)
                {
                    par.transform.localPosition = new Vector3(999, 999, 999);
                    return;
                }
                par.transform.position = hero.transform.position;
            }
        }
    }
}

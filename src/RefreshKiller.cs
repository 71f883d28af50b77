using UnityEngine;

/// <summary>
/// Bar whose width follows iAttack / iAttackMax of the Controll on its grandparent.
/// </summary>
public class RefreshKiller : MonoBehaviour {
    GameObject hero, par;

    private void Awake()
    {
        hero = transform.parent.transform.parent.transform.gameObject;
        par = transform.parent.transform.gameObject;
        // Parked off screen until there is a value to show.
        par.transform.localPosition = new Vector3(999, 999, 999);
    }

    void Update()
    {
        if (hero.GetComponent<Controll>())
        {
            float lm = hero.GetComponent<Controll>().iAttackMax;
            // A zero max would divide by zero, so the bar is left as is.
            if (lm > 0)
            {
                // E.g. iAttack 3 of 6 gives 0.5 and a width of 0.51; the 0.01 keeps a sliver
                // visible.
                float ps = hero.GetComponent<Controll>().iAttack * (1f / lm);
                transform.localScale = new Vector3(0.01f + ps, 1, 1);
                if (ps <= 0)
                {
                    par.transform.localPosition = new Vector3(999, 999, 999);
                    return;
                }
                par.transform.position = hero.transform.position;
            }
        }
    }
}

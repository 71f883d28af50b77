/*
 * Pulses the object's x and y scale forever between its starting size and scale times that size,
 * at speed units per second, with z fixed at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonZfix : MonoBehaviour
{
    public float scale;
    public float speed;

    private float sc;
    private float startSc;

    private int step;

    // Use this for initialization
    void Start()
    {
        sc = transform.localScale.x;
        startSc = sc;
        // A zero value counts as unset, so defaults apply.
        if (speed == 0) speed = 0.3f;
        if (scale == 0) scale = 1.2f;

        // Starting in the shrinking step makes the first frame drop below startSc and switch to
        // growing.
        step = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (step == 0) //Growing
        {
            sc += Time.deltaTime * speed;
            transform.localScale = new Vector3(sc, sc, 1);

            if (sc > startSc * scale)
            {
                step = 1;
            }
        }
        else
        {
            sc -= Time.deltaTime * speed;
            transform.localScale = new Vector3(sc, sc, 1);

            if (sc < startSc)
            {
                step = 0;
            }
        }
    }
}

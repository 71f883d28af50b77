/*
 * Pops a UI text in from zero scale and then pulses its x and y scale between 0.2 and 0.2 times
 * scale. After 4.5 seconds it blanks the text and removes itself.
 */
using UnityEngine;

public class ScaleZfromZeroUI : MonoBehaviour
{
    float sc;
    float startSc;
    int step;

    public Vector3 startScaleSize;
    public float scale;
    public float zoomSpeed;
    public float startSpeed;
    public float timerEnd;

    float speed;
    int trig;

    void Start()
    {
        // These values overwrite any inspector settings.
        startSpeed = 5;
        zoomSpeed = 0.1f;

        transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        sc = transform.localScale.x;
        startSc = sc;

        speed = startSpeed;
        if (speed == 0)
        {
            speed = 0.3f;
        }

        if (scale == 0)
        {
            scale = 1.05f;
        }

        // Starting in the shrinking step at 0.01 puts sc below startSc on the first frame, which
        // flips it to growing and counts one pass, so the object grows from near zero at full
        // speed.
        step = 1;
        sc = 0.01f;

        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        timerEnd += Time.deltaTime;
        if (timerEnd > 4.5f)
        {
            // Destroy removes only this component, at the end of the frame, so the text clearing
            // below still runs.
            Destroy(this);
            GetComponent<UnityEngine.UI.Text>().text = "";
        }

        if (step == 0)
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
                trig += 1;
                // The first pass is counted at start-up and the second after one fast pulse up to
                // 0.21 (0.2 × 1.05) and back; after that the pulse slows to zoomSpeed.
                if (trig > 1)
                {
                    speed = zoomSpeed;
                }
            }
        }
    }
}

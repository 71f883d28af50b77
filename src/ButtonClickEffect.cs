/*
 * Plays a one-shot pop on the object's scale: it shrinks the object to 80% at start, grows it to
 * 110% of its original x scale, shrinks it back to the original size and then removes this
 * component.
 */
using UnityEngine;

public class ButtonClickEffect : MonoBehaviour
{
    private float timer;
    private float speed;

    private float start_x;

    private int step;



    // Use this for initialization
    void Start()
    {
        start_x = transform.localScale.x;
        // The pop begins from this reduced size, while start_x keeps the original x as the
        // reference. For example, start_x 1 at speed 1.5 takes about 0.2 s to reach 1.1.
        transform.localScale = new Vector3(transform.localScale.x * 0.8f, transform.localScale.y * 0.8f, transform.localScale.z * 0.8f);
        speed = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        float v = transform.localScale.x;
        timer += Time.deltaTime;

        if (step == 0)
        {
            // All three axes are set from the current x, so a non-uniform scale becomes uniform.
            transform.localScale = new Vector3(v + Time.deltaTime * speed, v + Time.deltaTime * speed, v + Time.deltaTime * speed);

            if (transform.localScale.x > start_x * 1.1f)
            {
                transform.localScale = new Vector3(start_x * 1.1f, start_x * 1.1f, start_x * 1.1f);
                step = 1;
            }
        }
        else
        {
            transform.localScale = new Vector3(v - Time.deltaTime * speed, v - Time.deltaTime * speed, v - Time.deltaTime * speed);

            if (transform.localScale.x < start_x)
            {
                transform.localScale = new Vector3(start_x, start_x, start_x);
                // Only this component is removed. The object stays at its original size.
                Destroy(this);
            }
        }
    }
}

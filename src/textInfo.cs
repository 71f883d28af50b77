/*
 * Unfolds the object vertically from zero to a height scale of 0.2 during its first three seconds.
 * It then folds the object back to zero and removes this component, keeping the original x and z
 * scale.
 */
using UnityEngine;

public class textInfo : MonoBehaviour
{
    float timer;

    void Start()
    {
        speed = 0.8f;
        x = transform.localScale.x;
        y = 0;
        z = transform.localScale.z;

        transform.localScale = new Vector3(x, y, z);
    }

    float speed;
    float x, y, z;
    
    void Update()
    {
        timer += Time.deltaTime;

        if(timer > 3)
        {
            // At speed 0.8, y reaches 0.2 after 0.25 seconds, and folding back to zero takes
            // another 0.25 seconds.
            y -= Time.deltaTime * speed;
            if(y < 0)
            {
                y = 0;

                transform.localScale = new Vector3(x, 0, z);

                Destroy(this);
            }
        }
        else
        {
            y += Time.deltaTime * speed;
            if (y > 0.2f)
            {
                y = 0.2f;
            }
        }

        transform.localScale = new Vector3(x, y, z);
    }
}

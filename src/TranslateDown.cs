/*
 * After two seconds, drifts the object down at 0.7 units per second, then deactivates it at five
 * seconds.
 */
using UnityEngine;

public class TranslateDown : MonoBehaviour
{
    float timer;

    void Start()
    {
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer > 2)
        {
            transform.Translate(Vector3.down * Time.deltaTime * 0.7f);
        }

        if (timer > 5)
        {
            gameObject.SetActive(false);
        }
    }
}

/*
 * Records its local position, then moves the object 9999 units upward.
 */
using UnityEngine;

public class OnRewardButtons : MonoBehaviour
{
    Vector3 startPos;

    void Start()
    {
        startPos = transform.localPosition;

        transform.Translate(Vector3.up * 9999);
    }

    private void Update()
    {
    }
}

/*
 * Spins the object each frame; RotVector3 is degrees per second per axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 RotVector3;

    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(RotVector3 * Time.deltaTime);
    }
}

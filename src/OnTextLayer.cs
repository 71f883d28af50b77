/*
 * Sets the mesh renderer's sorting order at start, using 600 when Order is left at zero.
 */
using UnityEngine;

public class OnTextLayer : MonoBehaviour
{
    public int Order;

    void Start()
    {
        if (Order == 0)
        {
            Order = 600;
        }
        gameObject.GetComponent<MeshRenderer>().sortingOrder = Order;
    }
}

/*
 * Passes trigger hits from a weapon collider to the Controll component on the hero four levels up
 * its hierarchy.
 */
using UnityEngine;

public class OnOtherWeapon : MonoBehaviour
{
    public GameObject Hero;
    void Start()
    {
        Hero = transform.parent.parent.parent.parent.gameObject;
    }

    void OnTriggerEnter(Collider other)
    {
        // A hero without Controll silently ignores the hit.
        if (Hero.GetComponent<Controll>())
        {
            Hero.GetComponent<Controll>().CollisionDo(other.gameObject);
        }
    }
}

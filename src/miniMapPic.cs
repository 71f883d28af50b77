/*
 * Places a minimap marker at the target's offset from the player character, scaled by 0.02. It
 * removes the marker when the target is gone, or, for impostor markers, when the target lacks a
 * Controll component.
 */
using UnityEngine;

public class miniMapPic : MonoBehaviour
{
    public GameObject target;

    public bool activate;

    public bool Impostor;

    GameObject playerCharacter;

    void Start()
    {
        playerCharacter = GameObject.Find("GameManager").GetComponent<GameManager>().PlayerCharacter;
        // With no player character there is nothing to measure from, so the marker is destroyed at
        // once.
        if (!playerCharacter)
        {
            DestroyImmediate(this.gameObject);
            activate = false;
        }
    }



    void Update()
    {
        if (activate)
        {
            if (target)
            {
                Vector3 dist = (target.transform.position - playerCharacter.transform.position) * 0.02f;
                // An example: a target 40 units to the right gives an x of 0.8, beyond ±0.6 (30
                // world units), so z gains 999. Because z becomes the marker's local y, this
                // pushes the marker far off the map area.
                if (dist.x > 0.6f || dist.x < -0.6f)
                {
                    dist += Vector3.forward * 999;
                }

                if (dist.z > 0.6f || dist.z < -0.6f)
                {
                    dist += Vector3.forward * 999;
                }

                transform.localPosition = new Vector3(dist.x, dist.z, 0);

                if (Impostor)
                {
                    if (!target.GetComponent<Controll>())
                    {
                        Destroy(gameObject);
                    }
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}

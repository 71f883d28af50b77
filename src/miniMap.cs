/*
 * Adds minimap icons that follow game objects. Each icon is created under this object and gets its
 * target from the object passed in.
 */
using UnityEngine;

public class miniMap : MonoBehaviour
{
    public GameObject imposter;
    public GameObject itm;

    void Start()
    {

    }

    /// <summary>
    /// Objects tagged "Player" use the imposter prefab with Impostor set, and all others use itm;
    /// both receive the same placement and fixed scale.
    /// </summary>
    public void CreateOnMap(GameObject obj)
    {
        if (obj.tag == "Player")
        {
            // The spawn rotation is taken from itm in both branches, but the local reset right
            // after the parent change overrides it.
            GameObject icon = Instantiate(imposter, transform.position, itm.transform.rotation);
            icon.transform.parent = transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localEulerAngles = Vector3.zero;
            icon.transform.localScale = new Vector3(0.063f, 0.063f, 0.063f);
            // The miniMapPic component on the prefab receives the object to track and is switched
            // on with activate.
            icon.GetComponent<miniMapPic>().target = obj;
            icon.GetComponent<miniMapPic>().activate = true;
            icon.GetComponent<miniMapPic>().Impostor = true;
        }
        else
        {
            GameObject icon = Instantiate(itm, transform.position, itm.transform.rotation);
            icon.transform.parent = transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localEulerAngles = Vector3.zero;
            icon.transform.localScale = new Vector3(0.063f, 0.063f, 0.063f);
            icon.GetComponent<miniMapPic>().target = obj;
            icon.GetComponent<miniMapPic>().activate = true;
        }
    }
}

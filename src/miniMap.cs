using UnityEngine;

public class miniMap : MonoBehaviour
{
    public GameObject imposter;
    public GameObject itm;

    void Start()
    {

    }

    /// <summary>
    /// Player-tagged objects get the imposter marker and everything else gets itm. Both use itm's
    /// rotation and sit at the map origin at scale 0.063.
    /// </summary>
    public void CreateOnMap(GameObject obj)
    {
        if (obj.tag == "Player")
        {
            GameObject miniPoin = Instantiate(imposter, transform.position, itm.transform.rotation);
            miniPoin.transform.parent = transform;
            miniPoin.transform.localPosition = Vector3.zero;
            miniPoin.transform.localEulerAngles = Vector3.zero;
            miniPoin.transform.localScale = new Vector3(0.063f, 0.063f, 0.063f);
            miniPoin.GetComponent<miniMapPic>().target = obj;
            miniPoin.GetComponent<miniMapPic>().activate = true;
            // With Impostor set, the marker removes itself once its target loses Controll.
            miniPoin.GetComponent<miniMapPic>().Impostor = true;
        }
        else
        {
            GameObject miniPoin = Instantiate(itm, transform.position, itm.transform.rotation);
            miniPoin.transform.parent = transform;
            miniPoin.transform.localPosition = Vector3.zero;
            miniPoin.transform.localEulerAngles = Vector3.zero;
            miniPoin.transform.localScale = new Vector3(0.063f, 0.063f, 0.063f);
            miniPoin.GetComponent<miniMapPic>().target = obj;
            miniPoin.GetComponent<miniMapPic>().activate = true;
        }
    }
}

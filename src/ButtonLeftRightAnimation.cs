using UnityEngine;

/// <summary>
/// Start and Update are empty; the component only carries the invers value.
/// </summary>
public class ButtonLeftRightAnimation : MonoBehaviour
{
    public int invers;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }
}

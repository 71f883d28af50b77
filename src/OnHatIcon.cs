/*
 * Holds an assignable sprite reference and has no per-frame behaviour.
 */
using UnityEngine;

public class OnHatIcon : MonoBehaviour
{
    public Sprite icon;

    void Start()
    {

    }

    void Update()
    {

    }
}

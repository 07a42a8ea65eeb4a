/*
 * On Start, snaps the object to its parent's origin and deactivates it, so the effect begins
 * hidden.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class EffectInitScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        this.gameObject.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(false);
    }
}

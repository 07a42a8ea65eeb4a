/*
 * Keeps its GameObject alive across scene loads by marking it DontDestroyOnLoad in Awake.
 */
using UnityEngine;

public class CamTestScript : MonoBehaviour {
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}

/*
 * Keeps a fixed pool of frame objects: Set shows the first hidden one at the given position with
 * its first child scaled, and Reset hides them all.
 */
using UnityEngine;

public class TutorialFrame : MonoBehaviour {
    public GameObject[] gobjFrame;

	// Use this for initialization
	void Start () {
        foreach (GameObject obj in gobjFrame)
        {
            obj.SetActive(false);
        }
	}
	
    public void Set( int x, int y,int sx,int sy)
    {
        foreach(GameObject obj in gobjFrame)
        {
            // When every frame is already shown, Set does nothing.
            if(obj.activeSelf)
            {
                continue;
            }

            obj.SetActive(true);
            obj.transform.localPosition = new Vector3(x, y, 0);
            obj.transform.GetChild(0).transform.localScale = new Vector3(sx, sy, 1);
            break;
        }
    }


    public void Reset()
    {
        foreach (GameObject obj in gobjFrame)
        {
            obj.SetActive(false);
        }
    }
}

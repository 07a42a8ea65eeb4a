/*
 * Manages a row of back icons. Start hides them and moves the strip to an x based on screen width;
 * SetIcon fills the first free slot with a start delay; Update counts that delay down, moves each
 * visible icon, then keeps neighbours apart. mSetCnt is the shared stagger counter, so icons added
 * in quick succession get growing delays.
 */
using UnityEngine;

public class AbilityPanelBack : MonoBehaviour {

    private const float c_panelSize = 39;

    public GameObject[] gobjIconList;

    private float mSetCnt;
    
	// Use this for initialization
	void Start () {
        Vector3 localPos = this.gameObject.transform.localPosition;
        // Half the screen width scaled by the camera's orthographic size, then shifted by 84.
        float posX = (Screen.width / 2f) * GameResData.cameraOrthographicSize;

        posX += 84;

        localPos.x = posX;
        this.gameObject.transform.localPosition = localPos;

        for (int i = 0; i < gobjIconList.Length; i++)
        {
            gobjIconList[i].SetActive(false);
        }

        mSetCnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
	    if(mSetCnt > 0)
        {
            // Counts down 60 units per second so the delay does not depend on frame rate, clamped
            // at zero.
            mSetCnt -= Time.deltaTime * 60;
            if(mSetCnt < 0)
            {
                mSetCnt = 0;
            }
        }

        for (int i = 0; i < gobjIconList.Length; i++)
        {
            if (gobjIconList[i].activeSelf == false)
            {
                continue;
            }
            // 移動処理
            gobjIconList[i].GetComponent<AbilityPanelBackItem>().MoveUpdate();
        }


        // From the last slot down to index 1, when an icon and its left neighbour are both active
        // and enabled, the neighbour is pushed to at least c_panelSize left of it: icon at x 100
        // and neighbour at 80 moves the neighbour to 61.
        for (int i = gobjIconList.Length - 1; i > 0; i--)
        {
            if (gobjIconList[i].activeSelf == false)
            {
                continue;
            }
            if (gobjIconList[i].GetComponent<AbilityPanelBackItem>().IsEnable() == false)
            {
                continue;
            }
            if (gobjIconList[i - 1].activeSelf == false)
            {
                continue;
            }
            if (gobjIconList[i - 1].GetComponent<AbilityPanelBackItem>().IsEnable() == false)
            {
                continue;
            }
            Vector3 thisPos = gobjIconList[i].transform.localPosition;
            Vector3 nextPos = gobjIconList[i - 1].transform.localPosition;
            if (thisPos.x - c_panelSize < nextPos.x)
            {
                nextPos.x = thisPos.x - c_panelSize;
                gobjIconList[i - 1].transform.localPosition = nextPos;
            }
        }
	}

    public void SetIcon(int id, int mementoId)
    {
        // 空いてる場所を検索
        //   あるならセット
        for (int i = 0; i < gobjIconList.Length; i++)
        {
            if(gobjIconList[i].activeSelf)
            {
                continue;
            }
            gobjIconList[i].SetActive(true);
            gobjIconList[i].GetComponent<AbilityPanelBackItem>().SetIcon(id, mementoId, mSetCnt);
            // Each placement adds 10 to the delay for the next one; when every slot is active the
            // icon is not placed.
            mSetCnt += 10;
            break;
        }
    }
}

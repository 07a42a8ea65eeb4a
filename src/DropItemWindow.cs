/*
 * Shows a quest's drop results: gil, EP, per-element counts packed into a row, and a grid of item
 * cells cloned from one template, plus SE/BGM on/off buttons. DataUpdate is the entry point. It
 * calls SetElements, which runs Start first if it has not run yet, then SetGil, then InitAbility.
 * Start records the first element slot's X, allocates the cell array and syncs the toggle sprites.
 * mSetItemNum carries the count of cells already built, so later refreshes reuse them. The Rate
 * overloads redraw elements, EP and gil from QuestResData scaled by a factor.
 */
using UnityEngine;

public class DropItemWindow : MonoBehaviour {

    /// <summary>
    /// Size of gobjAbility; drop indices are used directly as cell indices, so this bounds how many
    /// drops the window can hold.
    /// </summary>
    const int       c_itemMax = 64;
    public GameObject[] gobjElements;
    public GameObject gobjItemNoneMsg;
    public UILabel textGil;
    public UILabel textEP;

    private GameObject[]  gobjAbility;
    public GameObject     gobjItemParent;
    public GameObject     gobjItemCopyBase;
    public GameObject     gobjBgmVolumeBtn;
    public GameObject     gobjSeVolumeBtn;
    public GameObject     gobjMissionBtn;

    /// <summary>
    /// Lets Start's setup run once, whether Unity calls it or SetElements calls it first.
    /// </summary>
    private bool    mIsInizialize=false;
    /// <summary>
    /// Cells with indices below this already exist, so InitAbility clones only from here upward.
    /// </summary>
    private int     mSetItemNum;
    /// <summary>
    /// X of the first element slot as placed in the scene; each layout pass restarts from it.
    /// </summary>
    private float elementBaseX;
    /// <summary>
    /// Horizontal step between consecutive shown element slots.
    /// </summary>
    private int elemtntLen = 50;


	// Use this for initialization
	void Start () {

        // SetElements may call Start before Unity does; returning here stops Unity's later call
        // from reallocating gobjAbility and dropping the cells already built.
        if( mIsInizialize ) return;

        Vector3 pos = gobjElements[0].transform.localPosition;
        elementBaseX = pos.x;

        mIsInizialize = true;

        mSetItemNum = 0;
        gobjAbility = new GameObject[c_itemMax];

        if(gobjSeVolumeBtn!=null)
        {
            // Sprite _0 means on and _1 means off; the toggle handlers use the same mapping.
            if (MenuCommon.Option.SeOn) gobjSeVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_0";
            else gobjSeVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_1";
        }

        if( gobjBgmVolumeBtn != null )
        {
            if (MenuCommon.Option.BgmOn) gobjBgmVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_0";
            else gobjBgmVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_1";
        }

        if (gobjMissionBtn != null)
        {
            if(Menu_PartyScript.IsEndless)
            {
                gobjMissionBtn.SetActive(false);
            }
        }

        // Elements stay hidden until SetElements fills them in.
        for(int cnt = 0; cnt < gobjElements.Length; cnt++){
            gobjElements[cnt].SetActive(false);
        }
	}

    /// <summary>
    /// Hides every existing cell, creates any missing ones, initializes each with its index, then
    /// shows the first itemCnt. Cell 0 is the template itself, not a clone. Example: 3 drops on the
    /// first call use the template plus clones 1 and 2; a later call with 5 clones only 3 and 4; a
    /// call with 2 creates none and leaves 2 onward hidden.
    /// </summary>
    void InitAbility()
    {
        int itemCnt = QuestResData.dropData.dropItem.Count;
        
        for(int cnt = 0; cnt < gobjAbility.Length; cnt++)
        {
            if (gobjAbility[cnt] != null)
            {
                gobjAbility[cnt].SetActive(false);
            }
        }

        if (itemCnt > 0)
        {
            // Starting at mSetItemNum reuses cells built by earlier calls.
            for(int cnt = mSetItemNum; cnt < itemCnt; cnt++)
            {
                if (cnt == 0)
                {
                    gobjAbility[0] = gobjItemCopyBase;
                }
                else
                {
                    CreateCell(cnt);
                }
            }

            for(int cnt = 0; cnt < itemCnt; cnt++)
            {
                // Every shown cell is re-initialized with its index, including reused ones.
                gobjAbility[cnt].GetComponent<DropItemAbility>().Initialize(cnt);
            }

            for(int cnt = 0; cnt < itemCnt; cnt++)
            {
                gobjAbility[cnt].SetActive(true);
            }
        }
        else
        {
            // With no drops, the template, which doubles as cell 0, is hidden and the none message
            // is shown instead.
            gobjItemCopyBase.SetActive(false);
        }

        gobjItemNoneMsg.SetActive(itemCnt <= 0);

        mSetItemNum = itemCnt;
    }


    /// <summary>
    /// Lays clones out in a four-column grid relative to the template: 140 right per column, 100
    /// down per row. Example id 5: column 1, row 1, so x+140 and y-100.
    /// </summary>
    void CreateCell(int id)
    {
        gobjAbility[id] = (GameObject)Instantiate(gobjItemCopyBase);

        // The position is set after parenting, so the offsets apply in the item parent's local
        // space.
        gobjAbility[id].transform.parent = gobjItemParent.transform;

        Vector3 pos = gobjItemCopyBase.transform.localPosition;

        pos.x = pos.x + (140 * (id % 4));
        pos.y = pos.y - (100 * (id / 4));

        gobjAbility[id].transform.localPosition = pos;
        gobjAbility[id].transform.localScale =  gobjItemCopyBase.transform.localScale;
    }

    /// <summary>
    /// SetElements must run first because it can trigger Start, which allocates the gobjAbility
    /// array that InitAbility uses.
    /// </summary>
    public void DataUpdate(){
        SetElements();
        SetGil();
        InitAbility();
    }

    private void SetGil()
    {
        textGil.text = QuestResData.dropData.gil.ToString();

        // The EP label is optional; gil is always written.
        if (textEP == null) return;
        textEP.text = QuestResData.eP.ToString();

    }

    private void SetElements(){
        if( !mIsInizialize ) Start();

        if (QuestResData.dropData == null) return;

        Vector3 elementPosition = gobjElements[0].transform.localPosition;

        elementPosition.x = elementBaseX; 
        // Packs non-zero elements to the left. Each shown slot takes the next position, and zero
        // slots are hidden without leaving a gap. Example counts [3,0,5]: slot 0 at base, slot 1
        // hidden, slot 2 at base+50.
        for(int cnt = 0; cnt < gobjElements.Length; cnt++){

            // element is read with the same index as gobjElements, so it needs at least that many
            // entries.
            int elementNum = (int)QuestResData.dropData.element[cnt];
            string element = elementNum.ToString();

            if(elementNum !=0)
            {
                gobjElements[cnt].SetActive(true);
                gobjElements[cnt].GetComponentInChildren<UILabel>().text = element;
                gobjElements[cnt].transform.localPosition = elementPosition;
                elementPosition.x += elemtntLen;
            }
            else
            {
                gobjElements[cnt].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same layout as SetElements, but each count is multiplied by Rate and truncated. A count that
    /// truncates to 0 is hidden, e.g. 1 × 0.5 → 0, while 3 × 0.5 = 1.5 → 1.
    /// </summary>
    public void SetElement(float Rate)
    {

        Vector3 elementPosition = gobjElements[0].transform.localPosition;

        elementPosition.x = elementBaseX;
        for (int cnt = 0; cnt < gobjElements.Length; cnt++)
        {

            int elementNum = (int)((int)QuestResData.dropData.element[cnt] * Rate);
            string element = elementNum.ToString();

            if (elementNum != 0)
            {
                gobjElements[cnt].SetActive(true);
                gobjElements[cnt].GetComponentInChildren<UILabel>().text = element;
                gobjElements[cnt].transform.localPosition = elementPosition;
                elementPosition.x += elemtntLen;
            }
            else
            {
                gobjElements[cnt].SetActive(false);
            }
        }
    }

    public void SetEp(float Rate)
    {
        // Truncates toward zero, e.g. 25 × 1.5 = 37.5 → 37.
        int ep = (int)(QuestResData.eP * Rate);
        if (textEP == null) return;
        textEP.text = ep.ToString();
    }

    public void SetGil(float Rate)
    {
        int gil= (int)(QuestResData.dropData.gil * Rate);
        if (textGil == null) return;
        textGil.text = gil.ToString();
    }


    /// <summary>
    /// Flips the SE flag, calls SaveOption so the change persists, plays the button sound, then
    /// updates the sprite to match the new value.
    /// </summary>
    private void OnSeOnOff()
    {
        
        MenuCommon.Option.SeOn = !MenuCommon.Option.SeOn;

        MenuCommon.SaveOption();

        SoundDrv.PlaySe("se1001");

        if (MenuCommon.Option.SeOn) gobjSeVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_0";
        else gobjSeVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_1";
    }

    private void OnBgmOnOff()
    {

        MenuCommon.Option.BgmOn = !MenuCommon.Option.BgmOn;

        MenuCommon.SaveOption();

        SoundDrv.PlaySe("se1001");

        // After the flag flips, the sound driver is told to apply the new BGM state.
        SoundDrv.ChangeBgmOnOff();

        if (MenuCommon.Option.BgmOn) gobjBgmVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_0";
        else gobjBgmVolumeBtn.GetComponent<UISprite>().spriteName = "Com_OnOffButton_1";
    }
}

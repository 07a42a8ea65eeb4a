/*
 * Builds the scrollable chocobo mission list by cloning itemTemplate under listParent, one row per
 * mission, and passing each clone to ChocoboMissionItem.Initialize. Both public setters first call
 * Initialize, which destroys the previous rows and puts the list and its clip range back where
 * they were at the first call. Each rebuild therefore starts from the top. setChocoboMission lists
 * every master mission with its clear state, while setClearChocoboMission lists only the given
 * cleared ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChocoboMissionWindow : MonoBehaviour
{
    public GameObject itemTemplate;
    public GameObject listParent;
    public UIPanel listParent_Panel;
    public UIDraggablePanel listParent_DraggablePanel;

    public Vector3 itemInitPosition = new Vector3(0, 225, 0);
    public float itemSetInterval = -115;

    /// <summary>
    /// Captured once, on the first Initialize call under the isPositionSetting guard, and restored
    /// on every later call so scrolling does not carry over.
    /// </summary>
    private Vector3 startPosition;
    private Vector4 startClipRange;
    private bool isPositionSetting = false;

    private void Initialize()
    {
        if (!this.isPositionSetting)
        {
            this.isPositionSetting = true;
            this.startPosition = listParent.transform.localPosition;
            this.startClipRange = listParent_Panel.clipRange;
        }
        int max = listParent.transform.childCount;
        for (int i = max - 1; i >= 0; i--)
        {
            Destroy(listParent.transform.GetChild(i).gameObject);
        }
        listParent.transform.localPosition = startPosition;
        listParent_Panel.clipRange = startClipRange;
    }

    public void setChocoboMission(List<int> clear_id_list)
    {
        Initialize();
        int setNo = 0;
        foreach (var data in MasterData.ChocoboMissionData)
        {
            var itemObj = Instantiate(this.itemTemplate) as GameObject;
            itemObj.transform.parent = listParent.transform;
            itemObj.transform.localScale = Vector3.one;
            // Rows step down by itemSetInterval. With the defaults 225 and -115, row 0 sits at y
            // 225, row 1 at 110 and row 2 at -5.
            itemObj.transform.localPosition = new Vector3(this.itemInitPosition.x, this.itemInitPosition.y + (this.itemSetInterval * setNo), this.itemInitPosition.z);

            var script = itemObj.GetComponent<ChocoboMissionItem>();
            // setNo counts from 0 in the master dictionary's enumeration order and is passed as
            // the shown index. The clear state is whether the mission key appears in
            // clear_id_list.
            script.Initialize(data.Value, setNo, clear_id_list.Contains(data.Key));
            itemObj.SetActive(true);
            setNo++;
        }
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public void setClearChocoboMission(List<int> clear_id_list)
    {
        Initialize();
        int setNo = 0;
        // Rows follow the order of clear_id_list. Ids missing from master data are skipped without
        // taking a position, and a repeated id gives a repeated row.
        foreach (var clear_id in clear_id_list)
        {
            if (MasterData.ChocoboMissionData.ContainsKey(clear_id))
            {
                var data = MasterData.ChocoboMissionData[clear_id];

                var itemObj = Instantiate(this.itemTemplate) as GameObject;
                itemObj.transform.parent = listParent.transform;
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = new Vector3(this.itemInitPosition.x, this.itemInitPosition.y + (this.itemSetInterval * setNo), this.itemInitPosition.z);

                var script = itemObj.GetComponent<ChocoboMissionItem>();
                // Here the index comes from the mission itself, and is_clear is always false.
                script.Initialize(data, data.getIndex(), false);
                itemObj.SetActive(true);
                setNo++;
            }

        }
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public void selectOk()
    {
        SoundDrv.PlaySe("se1001");
        this.closeWindow();
    }

    public void closeWindow()
    {
        gameObject.SetActive(false);
    }
}

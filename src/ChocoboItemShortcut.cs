/*
 * Builds a horizontal, draggable row of shortcut buttons for chocobo items. genShortcut clears the
 * row, restores the list's first recorded position and clip range, spawns one template copy per
 * item and reapplies the last enabled mode so new buttons match it. Each button calls selectItem,
 * which passes the item on to ChocoboUI.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class ChocoboItemShortcut : MonoBehaviour
{
    public GameObject listParent;
    public UIPanel listParent_Panel;
    public UIDraggablePanel listParent_DraggablePanel;
    public ShortcutItemTemplate itemTemplate;
    public ChocoboUI chocoboUI;

    public Vector3 itemInitPosition = new Vector3 (-245f, 0f, 0f);
    public float itemInterval = 55f;

    private Vector3 startPosition;
    private Vector4 startClipRange;
    private bool isPositionSetting = false;
    private bool enabledMode = false;

    private void Initialize ()
    {
        // The first call records the list's starting position and clip range; every later call
        // restores them, undoing any drag.
        if(!isPositionSetting) {
            isPositionSetting = true;
            startPosition = listParent.transform.localPosition;
            startClipRange = listParent_Panel.clipRange;
        }
        int childNum = listParent.transform.childCount;
        for (int i = childNum - 1; i >= 0; i--) {
            Destroy (listParent.transform.GetChild (i).gameObject);
        }
        listParent.transform.localPosition = startPosition;
        listParent_Panel.clipRange = startClipRange;
    }
    public void genShortcut (System.Collections.Generic.List<u_item_chocobo> data)
    {
        Initialize ();

        int i = 0;
        foreach (u_item_chocobo item in data) {
            GameObject obj = Instantiate (itemTemplate.gameObject)as GameObject;
            obj.transform.parent = listParent.transform;
            obj.transform.localScale = Vector3.one;
            // Items sit itemInterval apart from itemInitPosition: with defaults the third item (i
            // = 2) lands at x = -245 + 55 * 2 = -135.
            obj.transform.localPosition = new Vector3 (itemInitPosition.x + itemInterval * i, itemInitPosition.y, itemInitPosition.z);

            ShortcutItemTemplate template = obj.GetComponent<ShortcutItemTemplate> ();
            template.Initialize (item);
            obj.SetActive (true);
            i++;
        }
        this.setEnabled (this.enabledMode);
        this.listParent_DraggablePanel.ResetPosition ();
        this.listParent_DraggablePanel.repositionClipping = true;
    }

    public void selectItem (ShortcutItemTemplate item)
    {
        SoundDrv.PlaySe ("se1001");
        chocoboUI.itemDetailNo (item.ItemData);
    }

    public void setEnabled (bool enabled)
    {
        // The mode is stored so genShortcut can reapply it to new buttons; taps are switched
        // through each child's BoxCollider.
        this.enabledMode = enabled;
        int childNum = listParent.transform.childCount;
        for (int i = 0; i < childNum; i++) {
            listParent.transform.GetChild (i).GetComponent<BoxCollider> ().enabled = enabled;
        }
    }
}

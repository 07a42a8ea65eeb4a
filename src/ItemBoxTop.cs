/*
 * Builds the item box grid and routes cell taps by UI mode. Initialize destroys old cells in the
 * grid and pickup layer, then creates 24 cells filled from the list in order, leaving the rest
 * empty; each filled cell is marked with the first party member equipping it. selectItem shows
 * details while the box is open or starts an equip request while a slot is being chosen. BoxData
 * keeps cells in grid order.
 */
using UnityEngine;
using System.Collections.Generic;

using AppMap = GameParameters.AppMap;

public class ItemBoxTop : MonoBehaviour
{
    public GameObject listParent;
    public GameObject listParentPickup;
    public ItemBoxItemTemplate itemTemplate;
    public ChocoboUI chocoboUI;

    public Vector3 ItemInitPosition = new Vector3 (-245f, 70f, 0f);
    public Vector2 ItemPositionInterval = new Vector2 (70f, -70f);
    public int LineItemNum = 8;
    private List<ItemBoxItemTemplate> boxData = new List<ItemBoxItemTemplate> ();
    public List<ItemBoxItemTemplate> BoxData {
        get {
            return boxData;
        }
    }

    public void Initialize (List<u_item_chocobo> data)
    {
        listParentPickup.SetActive (false);

        int childNum = listParent.transform.childCount;
        for (int i = childNum - 1; i >= 0; i--) {
            Destroy (listParent.transform.GetChild (i).gameObject);
        }
        childNum = listParentPickup.transform.childCount;
        for (int i = childNum - 1; i >= 0; i--) {
            Destroy (listParentPickup.transform.GetChild (i).gameObject);
        }
        boxData.Clear ();

        // Items past the 24th are not shown, and shorter lists leave empty cells.
        int num = 24;
        for (int i = 0; i < num; i++) {
            u_item_chocobo item = null;
            if (data.Count > i) {
                item = data [i];
            }

            GameObject obj = Instantiate (itemTemplate.gameObject) as GameObject;
            obj.transform.parent = listParent.transform;
            obj.transform.localScale = Vector3.one;
            // Column is i % LineItemNum and row i / LineItemNum: with defaults i = 10 sits in
            // column 2, row 1, at x = -245 + 70 * 2 = -105 and y = 70 - 70 = 0.
            obj.transform.localPosition = new Vector3 (ItemInitPosition.x + ItemPositionInterval.x * (i % LineItemNum), ItemInitPosition.y + ItemPositionInterval.y * (i / LineItemNum), ItemInitPosition.z);

            ItemBoxItemTemplate template = obj.GetComponent<ItemBoxItemTemplate> ();
            int partyIndex = -1;
            if (item != null) {
                // Scans the five party slots, skipping empty ones; the first member whose Item
                // list holds this Id sets partyIndex, and the check after the inner loop ends the
                // outer one.
                for (int j = 0; j < 5; j++) {
                    u_chocobo_party_member member = ChocoboCommon.PartyData [j];
                    if (member != null) {
                        foreach (string equipid in member.Item) {
                            if (equipid == item.Id) {
                                partyIndex = j;
                                break;
                            }
                        }
                    }
                    if (partyIndex != -1) {
                        break;
                    }
                }
            }
            template.Initialize (item, partyIndex);
            obj.SetActive (true);

            boxData.Add (template);
        }
    }

    public void selectItem (ItemBoxItemTemplate item)
    {
        // Any other UI state ignores the tap.
        if (this.chocoboUI.UiStatus == ChocoboUI.UIStatus.OpenBox) {
            SoundDrv.PlaySe ("se1001");
            chocoboUI.dispItemDetail (item.ItemData);
        } else if (this.chocoboUI.UiStatus == ChocoboUI.UIStatus.SelectEquip) {
            SoundDrv.PlaySe ("se1001");
            // Masks the UI and creates a helper object whose Dungeon_equip receives the UI, item
            // Id, selected party index and memoria slot index.
            chocoboUI.addUI (ChocoboUI.UIType.AllUIMask);
            GameObject obj = new GameObject ("dungeon_equip_apiobj");
            Dungeon_equip equip = obj.AddComponent<Dungeon_equip> ();
            equip.start (this.chocoboUI, item.ItemData.Id, this.chocoboUI.SelectPartyIndex, this.chocoboUI.memoriaStatus.SelectSlotIndex);
        }
    }

    public void resetPickup ()
    {
        // Empties and hides the pickup layer that settingPickup fills.
        int childNum = listParentPickup.transform.childCount;
        for (int i = childNum - 1; i >= 0; i--) {
            Destroy (listParentPickup.transform.GetChild (i).gameObject);
        }
        listParentPickup.SetActive (false);
    }

}

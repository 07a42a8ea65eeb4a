/*
 * One equip slot row: Initialize sets the name, the optional slot-plus and limit-break markers,
 * and whether it can be tapped; selectSlot reports slotIndex to the memoria status.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class SlotSet : MonoBehaviour
{
	public AutoScaleLabel itemName;

	public GameObject slotPlus;

	public GameObject limitBreak;

	public ChocoboMemoriaStatus status;

	public int slotIndex;

	public BoxCollider slotCollider;

	public ItemTemplateEnabledManager enableManage;

	public void Initialize (string name, bool set_enable = true, bool slot_plus = false, bool limit_break = false)
	{
		this.itemName.setString(name);
		if (this.slotPlus != null) {
			this.slotPlus.SetActive (slot_plus);
		}
        if (this.limitBreak != null) {
            this.limitBreak.SetActive(limit_break);
        }
		this.setEnabled (set_enable);
	}

	private void selectSlot ()
	{
		this.status.selectSlot (this.slotIndex);
	}

	private void setEnabled (bool enabled)
	{
		// Collider and enabled look are switched together so the look matches whether taps
		// register.
		this.slotCollider.enabled = enabled;
		this.enableManage.setEnabled(enabled);
	}
}

/*
 * Relays a slot's taps to the party menu by its index; slot 4 ignores item selection.
 */
using UnityEngine;

public class ChocoboPartyEditItem : MonoBehaviour {

	public int itemIndex;

	public Menu_ChocoboParty chocoboParty;

	void selectItem()
	{
		if (itemIndex != 4) {
			chocoboParty.selectChocoboParty (itemIndex);
		}
	}

	void selectLeader()
	{
		chocoboParty.selectChocoboLeader (itemIndex);
	}
}

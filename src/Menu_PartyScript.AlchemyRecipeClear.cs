/*
 * Empties the alchemy recipe list by destroying every child object under its parent.
 */
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase {

	private void clearAlchemyRecipeItem() {
		int cnt = alchemyRecipeListParent.transform.childCount;
		for (int i = cnt - 1; i >= 0; i--) {
			// Unity defers Destroy until the frame ends, so the child count stays unchanged here.
			Destroy(alchemyRecipeListParent.transform.GetChild(i).gameObject);
		}
	}
}

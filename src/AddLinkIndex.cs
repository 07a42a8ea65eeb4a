/*
 * Forwards this component's index to the shared Menu_OthersScript's selectAddLink.
 */
using UnityEngine;

public class AddLinkIndex : MonoBehaviour
{
	public int index;

	private void selectAddLink()
	{
		Menu_OthersScript.MenuOtherScriptObject.GetComponent<Menu_OthersScript>().selectAddLink( this.index );
	}
}

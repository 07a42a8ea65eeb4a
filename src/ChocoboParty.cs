/*
 * Holds the party's member views, an array of five by default, with no behaviour of its own.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class ChocoboParty : MonoBehaviour
{
	public EasyMemberView[] memberItem = new EasyMemberView[5];

}

/*
 * Passes its itemIndex to the target ChocoboUI's selectPartyItem when selectItem runs.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class ChocoboPartyItem : MonoBehaviour
{
    public int itemIndex;

    public ChocoboUI target;

    private void selectItem ()
    {
        target.selectPartyItem (itemIndex);
    }
}

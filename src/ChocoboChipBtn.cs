/*
 * Stores its chip coordinates, and on tap writes them to the map singleton and starts a route
 * search.
 */
using UnityEngine;

/// <summary>
/// マップチップのタップ：そのチップへの移動を始める
/// </summary>
public class ChocoboChipBtn : MonoBehaviour
{
	private int chipX;
	private int chipY;

	public void SetChipID(int x, int y)
	{
		chipX = x;
		chipY = y;
	}

	void OnClick()
	{
		ChocoboMap map = ChocoboMap.GetInstance();
		map.SelectChipX = chipX;
		map.SelectChipY = chipY;
		// The selection is written before the search, which reads it from the map.
		map.routeSearch();
	}
}

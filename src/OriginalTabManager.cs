/*
 * Setting SelectTab shows the ON child of the tab at that index and the OFF child of every other
 * tab. An out-of-range value leaves every tab off.
 */
using UnityEngine;

/// <summary>
/// メインメニューのタブ(選んだタブだけ点灯させる)
/// </summary>
public class OriginalTabManager : MonoBehaviour
{
	public GameObject[] tabs = new GameObject[0];

	private int selectTab;

	/// <summary>
	/// 選んでいるタブ(設定すると表示も切り替わる)
	/// </summary>
	public int SelectTab
	{
		get { return selectTab; }
		set
		{
			selectTab = value;
			for (int i = 0; i < tabs.Length; i++)
			{
				tabs[i].transform.Find("ON").gameObject.SetActive(i == value);
				tabs[i].transform.Find("OFF").gameObject.SetActive(i != value);
			}
		}
	}
}

/*
 * Rebuilds the title list with one TitleListItem per master title, stacked downward and flagged by
 * whether the player owns it.
 */
using System.Linq;
using UnityEngine;

public class TitleList : MonoBehaviour
{
	public TitleListItem itemTemplate;
	public GameObject itemList;

	private static readonly Vector3 itemInitPosition = new Vector3( 0f, 110f, 0f );

	private static readonly float itemInterval = -160f;

	/// <summary>
	/// 称号一覧の初期化関数
	/// </summary>
	public void Initialize()
	{
		int cnt = this.itemList.transform.childCount;
		for( int i = 0 ; i < cnt ; i++ )
		{
			// Destroy takes effect at the end of the frame, so the children stay in place and
			// indices don't shift while this loop runs.
			Destroy( this.itemList.transform.GetChild( i ).gameObject );
		}

		int categoryNum = 0;
		foreach ( var jsonTitle in MasterData.PlayerTitle )
		{
			GameObject titleItem = GameObject.Instantiate( this.itemTemplate.gameObject ) as GameObject;
			titleItem.transform.parent = this.itemList.transform;
			titleItem.transform.localScale = Vector3.one;
			// Rows start at y = 110 and step by -160: row 0 at 110, row 1 at -50, row 2 at -210.
			titleItem.transform.localPosition = new Vector3( TitleList.itemInitPosition.x, TitleList.itemInitPosition.y + TitleList.itemInterval * categoryNum, TitleList.itemInitPosition.z );
			titleItem.GetComponent<TitleListItem>().Initialize( jsonTitle.Value, MenuCommon.UserCore.PlayerTitle.Contains( jsonTitle.Key ) );
			titleItem.SetActive( true );

			categoryNum++;
		}
	}
}

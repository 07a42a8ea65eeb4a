/*
 * Rebuilds the reward list from Menu_ExaBattlia.rewardList each time OnStart runs. The template is
 * switched on so clones start active, old rows are destroyed, one clone is added per reward, and
 * the template is switched off again. The Reset coroutine then waits a frame before laying out the
 * grid and scroll area again.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaMedal : MonoBehaviour {

	//ドラッグパネルEntry
	public GameObject originalObj;
	public GameObject panelObj;
	public GameObject gridObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void makeContents( int index, Menu_ExaBattlia.RewardData rDat )
	{
		GameObject work = (GameObject)Instantiate(originalObj);
		work.transform.parent = gridObj.transform;
		// Rows start at x 1000 and stay there until Reset calls UIGrid.Reposition.
		work.transform.localPosition = new Vector3( 1000, 200 * index, 0);
		work.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		work.name = "Contents"+index;
		work.GetComponent<Menu_ExaMedalDragContents>().setData( index, rDat );
	}

	public void OnStart(){
		
		originalObj.SetActive(true);

		int count = gridObj.transform.childCount;
		if( count > 0 ){
			//子供を削除
			for( int i = count- 1; i >=0 ; i-- ){
				Destroy( gridObj.transform.GetChild(i).gameObject );
			}
		}
		
		int index = 0;
		foreach( Menu_ExaBattlia.RewardData rDat in  Menu_ExaBattlia.rewardList ){
			makeContents( index, rDat );
			index++;
		}

		originalObj.SetActive(false);
		Utility.Log( "ExaMedalDragContents Init");

		panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

		StartCoroutine( "Reset" );
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so waiting one frame keeps the removed rows
	/// out of Reposition.
	/// </summary>
	IEnumerator Reset(){

		int cnt = 0;
		while( cnt < 1 ){
			cnt ++;
			yield return cnt;
		}

		panelObj.transform.localPosition = Vector3.zero;
		gridObj.GetComponent<UIGrid>().Reposition();

		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		MainMenuScript.setScrollBarLength( panelObj.GetComponent<BodyCommonDraggableSetting>() );
	}
}

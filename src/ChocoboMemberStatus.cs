/*
 * Rebuilds a vertical list of party rows under ListParent. It destroys the existing rows, clones
 * memberTemplate for each non-null entry among the first five party slots, and places each clone
 * by its slot index. Finally it activates this object.
 */
using UnityEngine;

/// <summary>
/// チョコボ選択PTの並び順を決定して表示
/// </summary>
public class ChocoboMemberStatus : MonoBehaviour {

	public ChocoboMember		memberTemplate;
	public GameObject 			ListParent;
	
	public Vector3 memberInitPosition = new Vector3(0f,190f,0f);
	public float memberSetInterval = -125f;

	public void Initialize ( u_character[] party )
	{
		
		int childCount = ListParent.transform.childCount; 
		for(int index = (childCount - 1); index >= 0; index--)
		{
			Destroy( ListParent.transform.GetChild(index).gameObject );
		}
		
		int memberIndex;
		// The loop reads party[0] through party[4] directly, so the array must hold at least five
		// elements.
		for( memberIndex = 0; memberIndex < 5; memberIndex++ )
		{
			if( party[memberIndex] == null )
				continue;
			
			GameObject obj = Instantiate<GameObject>(memberTemplate.gameObject);
			obj.transform.parent = ListParent.transform;
			obj.transform.localScale = Vector3.one;
			// The position comes from the slot index, not from a count of filled slots, so null
			// slots leave gaps. With the defaults, slot 2 sits at y = 190 + (-125 * 2) = -60.
			obj.transform.localPosition = new Vector3( memberInitPosition.x, memberInitPosition.y + ( memberSetInterval * memberIndex ), memberInitPosition.z);

			ChocoboMember chocoboMember = obj.GetComponent<ChocoboMember>();
			chocoboMember.Initialize( party[memberIndex] );
			
			obj.SetActive(true);
		}
		
		this.gameObject.SetActive(true);
	}
	
}

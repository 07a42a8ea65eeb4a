/*
 * Places the panel at local z -30 and hides it in Awake. SetActive toggles the object and records
 * the flag that IsActive returns.
 */
using UnityEngine;

public class PrsClear : MonoBehaviour 
{
	private bool mIsActive = false;
	
	void Awake() 
	{
		this.gameObject.transform.localPosition = new Vector3(0, 0, -30);
		
		SetActive( false );
	}
	
	void Start () 
	{
		mIsActive = this.gameObject.activeSelf;
	}
	
	public void SetActive( bool active )

	{
		this.gameObject.SetActive( active );
		
		mIsActive = active;
	}
	
	public bool IsActive()
	{
		return mIsActive;
	}
}

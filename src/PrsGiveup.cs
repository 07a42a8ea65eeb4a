using UnityEngine;

public class PrsGiveup : MonoBehaviour {
	
	private bool isActive;
	
	void Awake() 
	{
		this.gameObject.transform.localPosition = new Vector3(0, 0, -30);
		
		// Hidden on wake; SetActive must be called to show it.
		this.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		isActive = this.gameObject.activeSelf;
	}
	
	public void SetActive( bool active )
	{
		this.gameObject.SetActive( active );
		
		isActive = active;
		
		// Restarts the SpriteStudio animation on every call that shows the panel; needs a child
		// with Script_SpriteStudio_Root.
		if (active)
		gameObject.GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay
		(-1,1,-1,0.0f
							,Script_SpriteStudio_Root.PlayStyle.NO_CHANGE
							,string.Empty,int.MinValue,string.Empty,int.MaxValue
							);
	}
	
	public bool IsActive()
	{
		return isActive;
	}
}

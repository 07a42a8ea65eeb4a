/*
 * Shows a premium skill's name label and info button, or a mask when the skill is not available.
 * Start hides all three parts, and SetName sizes the label's collider to the name length.
 */
using UnityEngine;

public class AttrCharaPremium : MonoBehaviour {

	public GameObject gobjMask;
	public GameObject gobjSkillName;
	public GameObject gobjInfoBtn;

	// Use this for initialization
	void Start () {
		Reset();
	}

	public void Set( bool skillEnable, string skillName = "" ) {
		if( skillEnable ) {
			SetName( skillName );
			gobjSkillName.SetActive( true );
			gobjInfoBtn.SetActive( true );
		} else {
			gobjMask.SetActive( true );
		}
	}

	public void SetName( string skillName ) {
		gobjSkillName.SetActive( true );
		foreach( UILabel lbl in gobjSkillName.GetComponentsInChildren<UILabel>() ) {
			lbl.text = skillName;
		}

		int nameNum = skillName.Length;
		Vector3 colCenter = gobjSkillName.GetComponent<BoxCollider>().center;
		// The width grows 25 per character. A 4-character name gives center x = -(4 / 2 * 25) =
		// -50 and size x = 50 + 100 = 150.
		colCenter.x = -( nameNum / 2.0f * 25 );
		gobjSkillName.GetComponent<BoxCollider>().center = colCenter;
		Vector3 colSize = gobjSkillName.GetComponent<BoxCollider>().size;
		colSize.x = 50 + ( nameNum * 25 );
		gobjSkillName.GetComponent<BoxCollider>().size = colSize;

		// SetName leaves the label hidden; Set turns it on afterward.
		gobjSkillName.SetActive( false );
	}

	public void Reset() {
		gobjSkillName.SetActive( false );
		gobjMask.SetActive( false );
		gobjInfoBtn.SetActive( false );
	}
}

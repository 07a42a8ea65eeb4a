/*
 * Shows a skill's name label with a one-shot animation and marks whether the skill is an enabled
 * support skill. Initialize stores the id and name, Set replays the animation, and Update hides
 * the label once the animation stops.
 */
using UnityEngine;

public class PlayerJobSkill : MonoBehaviour
{
	public GameObject gobjBaseObject;
	public UILabel    textSkillName;
	public GameObject gobjSupportIcon;

	private int mSkillId = -1;

	void Start()
	{
		Vector3 pos = gameObject.transform.localPosition;
		pos.x = 0.0f;
		//Zは手前側にするので、アルファの加算の関係で奥からの描画となる
		//キャラは敵キャラより手前に表示するため。
		//手前の敵キャラとキャラのアルファでEffectが重なるので、
		//奥でも見にくい色合いになる。
		//これを避けるため優先順位を設ける。
		pos.z = -10.0f; 
		gameObject.transform.localPosition = pos;
		gobjBaseObject.SetActive( false );
	}

	void Update()
	{
		if( gobjBaseObject.activeSelf ) {
			if( !gobjBaseObject.GetComponent<Animation>().isPlaying ) {
				gobjBaseObject.SetActive( false );
			}
		}
	}

	public void Set( string skillName="" )
	{
		// The default empty string keeps the name already shown.
		if( skillName != string.Empty ) {
			SetSkillName( skillName );
		}

		gobjBaseObject.SetActive( true );
		gobjBaseObject.GetComponent<Animation>().Play( "SkillName" );
	}

	public void Initialize( int id, string str )
	{
		mSkillId = id;

		SetSkillName( str );

		gobjSupportIcon.SetActive( IsSupport() );
	}

	private void SetSkillName( string str )
	{
		textSkillName.text = str;

		int wCoeffcient = 17;
		if( textSkillName.text.Length > 6 ) {
			// The x scale shrinks by one per character past six: a nine-character name gets 14
			// instead of 17.
			wCoeffcient -= ( textSkillName.text.Length - 6 );
		}
		textSkillName.transform.localScale = new Vector3( wCoeffcient, 17, 1 );
	}

	private bool IsSupport()
	{
		// Only the first five support entries are checked.
		for( int i=0; i<5; ++i ) {
			if( GameResData.support[i].enable == false ) continue;

			if( GameResData.support[i].skillId == mSkillId ) {
				return true;
			}
		}
		return false;
	}
}

/*
 * Fills a friend panel on the floor map from either of two FloorMapFriend types. Both overloads do
 * the same work: look up the character by cid, set its sprite from the character atlas, show the
 * friend's name, and show an extra-count badge only when more friends share the spot.
 */
using UnityEngine;

/// <summary>
/// Menu_EndlessFloorMapFriendPanel
/// </summary>
public class Menu_EndlessFloorMapFriendPanel : MonoBehaviour {
	public UISprite usFriendCharacter;
	public UILabel ulFriendName;
	public GameObject goOtherNum;
	public UILabel ulOtherNum;

	/// <summary>
	/// フレンド情報をパネルに設定する
	/// </summary>
	/// <param name="fmf">Menu_EndlessFloorMap.FloorMapFriend</param>
	public void setData( Menu_EndlessFloorMap.FloorMapFriend fmf )
	{
		m_unit_character charaData	= m_unit_character.getCharacterData( fmf.floorMapFriend.cid );
		usFriendCharacter.atlas		= AssetLoader.GetCharaAtlas();
		// D3 pads the character's Gid to three digits, so Gid 7 gives Menu_Job_007_0.
		usFriendCharacter.spriteName = string.Format( "Menu_Job_{0:D3}_0", charaData.Gid );
		ulFriendName.text	= fmf.floorMapFriend.name;

		// A count of zero or less hides the badge, while a count of 3 shows 他3名.
		if ( fmf.otherNum > 0 ) {
			goOtherNum.SetActive( true );
			ulOtherNum.text	= "他" + fmf.otherNum.ToString() + "名";

		} else {
			goOtherNum.SetActive( false );

		}

	}

	public void setData( Menu_EndlessScrollFloorMap.FloorMapFriend fmf )
	{
		m_unit_character charaData = m_unit_character.getCharacterData( fmf.floorMapFriend.cid );
		usFriendCharacter.atlas = AssetLoader.GetCharaAtlas();
		usFriendCharacter.spriteName = string.Format( "Menu_Job_{0:D3}_0", charaData.Gid );
		ulFriendName.text = fmf.floorMapFriend.name;

		if ( fmf.otherNum > 0 )
		{
			goOtherNum.SetActive( true );
			ulOtherNum.text = "他" + fmf.otherNum.ToString() + "名";

		}
		else
		{
			goOtherNum.SetActive( false );

		}

	}

}

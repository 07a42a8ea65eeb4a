/*
 * Toggles the favorite flag of the character chosen in the party menu and switches between the on
 * and off icons. setFavorite plays a sound and passes the inverted flag to a Character_setfavorite
 * request object, together with this component.
 */
using UnityEngine;

public class FavoriteSetting_Character : MonoBehaviour {

	public GameObject onIcon;
	public GameObject offIcon;

	void setFavorite(){

		if(Menu_PartyScript.SelectStatusDetail != null)
		{
			if(Menu_PartyScript.SelectStatusDetail.Favorite == false)
				SoundDrv.PlaySe( "se1001" );
			else
				SoundDrv.PlaySe( "se1002" );

			GameObject apiObj = new GameObject("setfavorite_apiobj");
			Character_setfavorite api = apiObj.AddComponent<Character_setfavorite>();
			// The current Favorite value is not changed here; only the negated value is sent to
			// the request.
			api.startSet( Menu_PartyScript.SelectStatusDetail.Id, !Menu_PartyScript.SelectStatusDetail.Favorite, this );
		}
	}

	public void settingIcon( bool setting )
	{
		if( setting )
		{
			onIcon.SetActive(true);
			offIcon.SetActive(false);
		}
		else
		{
			onIcon.SetActive(false);
			offIcon.SetActive(true);
		}
	}

}

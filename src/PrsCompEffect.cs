/*
 * Drives the completion effect. Start shows the character panel sprite for the question's group
 * id. Update waits until the white effect's x scale reaches 2000, then switches to the result
 * window once.
 */
using UnityEngine;

public class PrsCompEffect : MonoBehaviour 
{
	public GameObject	gobjResultScreen;
	public GameObject	gobjCharacter;
	public GameObject	gobjCharaPanel;
	public GameObject	gobjWhiteEffect;
	public GameObject	gobjResultWindow;
	
	private bool		mIsSetResultWindow;
	
	void Awake() 
	{
		// Creates empty data when none exists, so grpId can be read in Start without a null
		// reference.
		if( PictResData.mondaiData == null )
		{
			PictResData.mondaiData = new PictResData.MondaiData();
		}
	}
	
	void Start()
	{
		int id = PictResData.mondaiData.grpId;
		
		UISprite	sprite;
		
		sprite = gobjCharaPanel.GetComponent<UISprite>();
		// For example, grpId 7 gives "Answer_Job_007_00".
		sprite.spriteName = ("Answer_Job_" + id.ToString("000") + "_00");
		
		mIsSetResultWindow = false;
	}
	
	void Update() 
	{
		if( !mIsSetResultWindow )
		{
			if( gobjWhiteEffect.transform.localScale.x >= 2000 )
			{

				gobjResultWindow.SetActive( true );

				gobjResultWindow.GetComponent<PrsResultWindow>().Initialize();

				// Setting this flag stops the switch from repeating on later frames.
				mIsSetResultWindow = true;

				// リザルトキャラクターの絵をリザルト画面にあわせて変更
				gobjCharacter.SetActive(true);
				gobjResultScreen.SetActive(false);
				
				int id = PictResData.mondaiData.grpId;
				UISprite	sprite;
				sprite = gobjCharacter.GetComponentInChildren<UISprite>();
				sprite.spriteName = ("Menu_Job_" + id.ToString("000") + "_0");
			}
		}
	}
}

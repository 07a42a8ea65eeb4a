/*
 * Places the buttons in a randomly rotated order and records each press, forwarding it to
 * PlayerChara. Pressing them in index order keeps the result perfect, and once all are pressed a
 * short countdown reports the end.
 */
using UnityEngine;

public class ButigireInput : MonoBehaviour
{		
	public GameObject[] gobjButtons;
	private GameObject  gobjPlayer;
	private bool        mAllSet;
	private bool        mIsPerfect;
	private int         mInputNum;
	private float       mEndCnt;
	
	public void Initialize( GameObject gobjMsgObj )
	{
		gobjPlayer = gobjMsgObj;
		
		int buttonOffset = -76;
		mAllSet     = false;
		mIsPerfect  = true;
		mInputNum   = 0;
		mEndCnt     = 60.0f;
		
		int selStart = UnityEngine.Random.Range( 0, gobjButtons.Length );

		// There are six slots 76 apart starting at y -16. With selStart 4, buttons 0 and 1 go to
		// -320 and -396, then the wrap puts buttons 2 to 5 at -16, -92, -168 and -244.
		int dispPos = -16 + selStart * buttonOffset;
		
		for( int i=0; i<gobjButtons.Length; ++i ) {
			gobjButtons[i].GetComponent<BoxCollider>().enabled = true;
			gobjButtons[i].GetComponent<ButigireBtnAnim>().SetActiveState( i );
			gobjButtons[i].transform.localPosition = new Vector3( 0.0f, dispPos, 0.0f );
			dispPos += buttonOffset;
			++selStart;
			if( selStart >= 6 ) { dispPos = -16; selStart = 0; }
		}
	}

	void Update()
	{
		if(mAllSet)
		{
			// Drops about one per frame at 60 fps, so 60 lasts about a second.
			mEndCnt -= Time.deltaTime * 60;
			if (mEndCnt < 0.0f)
			{
				gobjPlayer.GetComponent<PlayerChara>().SetButigireAbilityEnd(mIsPerfect);
				mAllSet = false;
			}
		}
	}
	
	private void SetAbilityEffect(int id)
	{
		int move = -1;
		gobjButtons[id].GetComponent<ButigireBtnAnim>().SetOn();
		// Only a first press on button 0 passes move 1.
		if (id == 0 && mInputNum == 0)
		{
			move = 1;
		}
		gobjPlayer.GetComponent<PlayerChara>().SetButigireAbility( id, move );
		gobjButtons[id].GetComponent<BoxCollider>().enabled = false;
		// One press out of index order clears the perfect flag for the rest of the run.
		if (mInputNum != id)
		{
			mIsPerfect = false;
		}
		++mInputNum;
		if (mInputNum >= gobjButtons.Length)
		{
			mAllSet = true;
		}
		SoundDrv.PlaySe( "se1020" );
	}

	private void OnButton0()
	{
		SetAbilityEffect(0);
	}
	
	private void OnButton1()
	{
		SetAbilityEffect(1);
	}
	
	private void OnButton2()
	{
		SetAbilityEffect(2);
	}
	
	private void OnButton3()
	{
		SetAbilityEffect(3);
	}
	
	private void OnButton4()
	{
		SetAbilityEffect(4);
	}
	
	private void OnButton5()
	{
		SetAbilityEffect(5);
	}
}

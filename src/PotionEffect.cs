/*
 * Plays a heal effect over each party member in turn and applies the heal once all of them have
 * finished. Play stores the amount and gives each eligible member's effect a frame countdown;
 * Update starts each effect as its countdown ends and, when none is waiting or playing, passes the
 * stored heal to PlayerCharaController once. The static helpers reach the instance through a field
 * set in Start.
 */
using UnityEngine;

public class PotionEffect : MonoBehaviour
{
	private static GameObject thisObject;
	public  GameObject        gobjPlayerController;
	public  GameObject[]      gobjEffect;
	private int[]             activeCnt;
	public  GameObject        gobjHpController;
	private int               mHealNum;
	private bool              mIsPremium;

	private bool mHealActive { get; set; }

	void Start()
	{
		thisObject = this.gameObject;

		activeCnt = new int[gobjEffect.Length];
		mHealActive = false;
		mIsPremium = false;

		for( int i=0; i<gobjEffect.Length; ++i ) {
			if( gobjEffect[i] == null ) continue;
			gobjEffect[i].SetActive( false );
		}
	}

	void Update()
	{
		bool IsActive = false;

		for( int index=0; index<gobjEffect.Length; ++index ) {
			if( gobjEffect[index] == null ) continue;

			if( activeCnt[index] > 0 ) {
				IsActive = true;
				--activeCnt[index];
				if( activeCnt[index] <= 0 ) {
					gobjEffect[index].SetActive( true );
					gobjEffect[index].GetComponentInChildren<Script_SpriteStudio_Root>().AnimationPlay( -1, 1 );
					SoundDrv.PlaySe("se2055_1");
					activeCnt[index] = 0;
				}
			}
			else {
				if( gobjEffect[index].activeSelf == true ) {
					if( !gobjEffect[index].GetComponentInChildren<Script_SpriteStudio_Root>().StatusIsPlaying ) {
						gobjEffect[index].SetActive( false );
					}
					else {
						IsActive = true;
					}
				}
			}
		}

		// Play leaves mHealActive unchanged when no member is eligible, so such a call applies no
		// heal on its own.
		if( ( mHealActive == true ) && ( IsActive == false ) ) {
			gobjPlayerController.GetComponent<PlayerCharaController>().SetHealAll( mHealNum, false, mIsPremium );
			mHealActive = false;
			mIsPremium  = false;
		}
	}

	public void Play( int healNum, bool isPremium=false )
	{
		mHealNum    = healNum;
		mIsPremium  = isPremium;
		int playCnt = 0;
		for( int index=0; index<gobjEffect.Length; ++index ) {
			if( gobjEffect[index] == null ) continue;
			// Effect index i is tied to party member i, so GameResData.player needs an entry for
			// each effect slot.
			if( GameResData.player[index].enable == false ) continue;
			if( GameResData.player[index].jobId == -1 ) continue;

			// Countdowns stagger by five frames: from zero, three eligible members get 1, 6 and
			// 11, so their effects start on the first, sixth and eleventh following Update.
			activeCnt[index] += playCnt*5 + 1;
			++playCnt;
			mHealActive = true;
		}
		Utility.Log( "Potion Play " + healNum );
	}

	public void PrayerHeal()
	{
		int healNum = gobjHpController.GetComponent<HpController>().UsePotionRate( true, false );
		gobjPlayerController.GetComponent<PlayerCharaController>().SetMantraState( 2 );
		Play( healNum );
	}

	public static void Regenerate( int healNum )
	{
		thisObject.GetComponent<PotionEffect>().Play(healNum, true);
	}

	public static void PlayerHeal()
	{
		thisObject.GetComponent<PotionEffect>().PrayerHeal();
	}

	public static bool IsActive()
	{
		return thisObject.GetComponent<PotionEffect>().mHealActive;
	}
}

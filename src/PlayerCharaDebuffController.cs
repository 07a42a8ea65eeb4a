/*
 * Tracks up to nine status effects for one character in fixed slots, each with an id, remaining
 * turns and parameters. Add fills or refreshes slots, TurnUpdate and CountUpdate count turns down,
 * and the reset methods clear slots; these changes are pushed to AttrCharaController's icon for
 * this character, and when a slot ends the matching effect object is stopped. Effect objects are
 * looked up by the effect id, not the slot index. Initialize must run first since it creates the
 * slot array.
 */
using UnityEngine;

public class PlayerCharaDebuffController : MonoBehaviour
{
	public const int c_debuffMax = 9;

	/// <summary>
	/// One slot; isActive marks it in use, and turn -1 or param1 -2 keep it out of TurnUpdate, with
	/// param1 -2 slots counted by CountUpdate instead.
	/// </summary>
	public struct DebuffData
	{
		public bool isActive;
		public Define.eStateEffectId id;
		public int turn;
		public int param0;
		public int param1;
		public bool isExtension;
		public int option;

		public void Initialize()
		{
			this.isActive = false;
			this.id = Define.eStateEffectId.none;
			this.turn = 0;
			this.param0 = 0;
			this.param1 = 0;
			this.isExtension = false;
			this.option = 0;
		}
	}

	public GameObject gobjAttrCharaController;
	public GameObject[] gobjDebuffEffects = new GameObject[c_debuffMax];

	private DebuffData[] mDebuffData;
	private int mId;

	public void Initialize( int id )
	{
		mId = id;

		mDebuffData = new DebuffData[c_debuffMax];
		for( int i=0; i<c_debuffMax; ++i ) {
			mDebuffData[i].Initialize();
		}
		SetActive(false);
	}

	public void SetActive( bool isActive )
	{
		// Only slots in use have their effect objects shown or hidden; free slots are left alone.
		if( isActive ) {
			for( int i=0; i<c_debuffMax; ++i ) {
				if( mDebuffData[i].isActive == true ) {
					// gobjDebuffEffects is indexed by the effect id, not the slot; ids it does
					// not cover, or without an object, are skipped.
					if( gobjDebuffEffects.Length <= (int)mDebuffData[i].id || gobjDebuffEffects[ (int)mDebuffData[i].id ] == null ) continue;
					gobjDebuffEffects[ (int)mDebuffData[i].id ].SetActive( true );
				}
			}
		}
		else {
			for( int i=0; i<c_debuffMax; ++i ) {
				if( mDebuffData[i].isActive == true ) {
					if( gobjDebuffEffects == null ) continue;
					if( gobjDebuffEffects.Length <= (int)mDebuffData[i].id || gobjDebuffEffects[ (int)mDebuffData[i].id ] == null ) continue;
					gobjDebuffEffects[ (int)mDebuffData[i].id ].SetActive( false );
				}
			}
		}
	}

	public void Add( Define.eStateEffectId stateId, int turn, int param0, int param1=0, int num=0, int option=0 )
	{
		// A slot that already holds this id is refreshed: turn, param0 and option are overwritten
		// and the extension flag cleared, but param1 keeps its old value.
		for( int index=0; index<c_debuffMax; ++index ) {
			if( mDebuffData[index].isActive == false ) continue;
			if( mDebuffData[index].id != stateId ) continue;
			mDebuffData[index].turn = turn;
			mDebuffData[index].param0 = param0;
			mDebuffData[index].isExtension = false;
			mDebuffData[index].option = option;
			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[index].id, mDebuffData[index].turn );
			return;
		}

		// Otherwise the first free slot takes it; when all nine are in use the effect is dropped
		// with no icon update.
		for( int index=0; index<c_debuffMax; ++index ) {
			if( mDebuffData[index].isActive == true ) continue;

			mDebuffData[index].id       = stateId;
			mDebuffData[index].turn     = turn;
			mDebuffData[index].param0   = param0;
			mDebuffData[index].param1   = param1;
			mDebuffData[index].isActive = true;
			mDebuffData[index].isExtension = false;
			mDebuffData[index].option = option;
			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[index].id, mDebuffData[index].turn );
			break;
		}
	}

	public void UpdateBuff( PlayerChara.EAnim anim, int stateId = 0 )
	{
		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;
			int id = (int)mDebuffData[i].id;
			if( gobjDebuffEffects.Length <= id ) continue;
			if( gobjDebuffEffects[id] == null ) continue;
			bool isPlayAnim = gobjDebuffEffects[id].GetComponent<PlayerCharaDebuff>().Play( id, anim, stateId );

			//バトルでコントロールTableが使われない番号ならOutputされて
			//アニメーション再生しないので、0番に置き換える
			if( isPlayAnim == false ) {
				gobjDebuffEffects[id].GetComponent<PlayerCharaDebuff>().Play( id, anim, 0 );;
			}
		}
	}

	public void TurnUpdate()
	{
		for( int index=0; index<c_debuffMax; ++index ) {
			if( this.mDebuffData[index].isActive == false ) continue;
			// Turn -1 never counts down here, and param1 -2 slots are counted only by CountUpdate.
			if( this.mDebuffData[index].turn == -1 ) continue;
			if( this.mDebuffData[index].param1 == -2 ) continue;

			// At puzzle speed 0 the listed effects keep their turn count, but the icon is still
			// refreshed below.
			if( QuestResData.resumeBattle.puzzleSpeed == 0 ) {
				switch( this.mDebuffData[index].id ) {
					case Define.eStateEffectId.meteorite10:
					case Define.eStateEffectId.thunderOfReferee:
					case Define.eStateEffectId.missing:
					case Define.eStateEffectId.jechtShoot:
					case Define.eStateEffectId.waveChannon:
					case Define.eStateEffectId.megaFlare:
					case Define.eStateEffectId.completeAltema:
					case Define.eStateEffectId.gigaflareSword:
					case Define.eStateEffectId.newtonsRings:
					case Define.eStateEffectId.apocalypseChaos:
					case Define.eStateEffectId.impration:
					case Define.eStateEffectId.grandCross:
					case Define.eStateEffectId.eyebrowsDragon:
					case Define.eStateEffectId.superNova:
					case Define.eStateEffectId.bigBurn:
					case Define.eStateEffectId.shadowFlare:
						break;
					default:
						--this.mDebuffData[index].turn;
						break;
				}
			}
			else {
				--this.mDebuffData[index].turn;
			}

			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[index].id, mDebuffData[index].turn );

			// Example: turn 1 drops to 0, so the effect object is stopped and the slot freed in
			// this same call.
			if( this.mDebuffData[index].turn <= 0 ) {
				int id = (int)this.mDebuffData[index].id;
				if( gobjDebuffEffects.Length > id ) {
					if( gobjDebuffEffects[id] != null ) {
						gobjDebuffEffects[id].GetComponent<PlayerCharaDebuff>().End();
					}
				}

				this.mDebuffData[index].isActive = false;
			}
		}
	}

	//戦闘中のみ進行するターン経過
	public int CountUpdate( Define.eStateEffectId stateId )
	{
		for( int index=0; index<c_debuffMax; ++index ) {
			if( mDebuffData[index].isActive == false ) continue;
			// Only slots marked with param1 -2 count here, one step per call for the first
			// matching slot.
			if( mDebuffData[index].param1 != -2 ) continue;
			if( mDebuffData[index].id != stateId ) continue;

			--mDebuffData[index].turn;

			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[index].id, mDebuffData[index].turn );

			if( mDebuffData[index].turn <= 0 ) {
				int id = (int)mDebuffData[index].id;
				if( gobjDebuffEffects.Length > id ) {
					if( gobjDebuffEffects[id] != null ) {
						gobjDebuffEffects[id].GetComponent<PlayerCharaDebuff>().End();
					}
				}

				mDebuffData[index].isActive = false;
			}

			// Returns the remaining turns even when the slot was just freed, so 0 or less means it
			// ended; -1 below means no matching counted slot was active.
			return mDebuffData[index].turn;
		}

		return -1;
	}

	public void Reest( int id )
	{
		// Clears every active slot with this id, not just the first, and sets its icon count to 0.
		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;
			int stateId = (int)mDebuffData[i].id;
			if( stateId != id ) continue;

			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[i].id, 0 );

			if( gobjDebuffEffects.Length > stateId ) {
				if( gobjDebuffEffects[stateId] != null ) {
					gobjDebuffEffects[stateId].GetComponent<PlayerCharaDebuff>().End();
				}
			}

			mDebuffData[i].isActive = false;
		}
	}

	public void ResetAll( bool isAll = true )
	{
		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;

			if( !isAll ) {
				// With isAll false, only ids up to 16 are cleared; higher ids stay.
				if( (int)mDebuffData[i].id > 16 ) continue;
			}
			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[i].id, 0 );

			int id = (int)mDebuffData[i].id;
			if( gobjDebuffEffects.Length > id ) {
				if( gobjDebuffEffects[id] != null ) {
					gobjDebuffEffects[id].GetComponent<PlayerCharaDebuff>().End();
				}
			}

			mDebuffData[i].isActive = false;
		}
	}

	public bool IsSetBuff( Define.eStateEffectId stateId )
	{
		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;

			// all matches any active slot, debuff matches any active slot with id 16 or lower, and
			// any other value needs an exact id.
			if( stateId == Define.eStateEffectId.all ) {
				return true;
			}
			if( ( stateId == Define.eStateEffectId.debuff ) && ( (int)mDebuffData[i].id <= 16 ) ) {
				return true;
			}
			if( mDebuffData[i].id == stateId ) {
				return true;
			}
		}
		return false;
	}

	public void AddBuffTurn( int turn )
	{
		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;
			if( (int)mDebuffData[i].id <= 16 ) continue;
			if( mDebuffData[i].turn < 0 ) continue;
			if( mDebuffData[i].param1 == -2 ) continue;
			// Each slot with an id above 16 is extended once: turn 3 with AddBuffTurn(2) becomes
			// 5, and further calls skip it until Add refreshes the slot and clears the flag.
			if( mDebuffData[i].isExtension == true ) continue;
			mDebuffData[i].turn += turn;
			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[i].id, mDebuffData[i].turn );
			mDebuffData[i].isExtension = true;
		}
	}

	public DebuffData GetDataOne( Define.eStateEffectId stateId )
	{
		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;
			if( mDebuffData[i].id == stateId ) {
				// DebuffData is a struct, so the caller gets a copy and changing it leaves the
				// slot untouched.
				return mDebuffData[i];
			}
		}

		// When nothing matches, every field is zero or false, so isActive is false.
		DebuffData none = new DebuffData();
		return none;
	}

	public void DataResume( DebuffData[] resData )
	{
		// The passed array is kept as is, not copied, and needs at least nine entries; icons are
		// rebuilt for active slots, but effect objects are not switched on here.
		mDebuffData = resData;

		for( int i=0; i<c_debuffMax; ++i ) {
			if( mDebuffData[i].isActive == false ) continue;
			gobjAttrCharaController.GetComponent<AttrCharaController>().UpdateDebuffIcon( mId, mDebuffData[i].id, mDebuffData[i].turn );
		}
	}

	public DebuffData[] GetDataAll()
	{
		// Returns the live array, so writes through it change this controller's slots.
		return mDebuffData;
	}
}

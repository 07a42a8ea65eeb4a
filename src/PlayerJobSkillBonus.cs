/*
 * Holds up to five skill bonus records and combines them into one multiplier or flat value per
 * stat or element. Start creates the records and publishes this object through a static field so
 * GetSkillRate can be called from anywhere; before that it returns 1.0. A record with id -1 is
 * free and is ignored when combining.
 */
using UnityEngine;

public class PlayerJobSkillBonus : MonoBehaviour
{
	private const int skillBonusMax = 5;

	public class SkillBonusData
	{
		public int id;
		public float singStrRate;
		public float singIntRate;
		public float singAgiRate;
		public float singLukRate;
		public int singDefNum;
		public int singMdefNum;
		public float singRecRate;
		public float[] singElement;

		public SkillBonusData()
		{
			Initialize();
		}

		public void Initialize()
		{
			id = -1;
			singStrRate = 1.0f;
			singIntRate = 1.0f;
			singAgiRate = 1.0f;
			singLukRate = 1.0f;
			singDefNum = 0;
			singMdefNum = 0;
			singRecRate = 1.0f;
			// Element entries run from fire to dark, eight in all, indexed by the eBonus value
			// minus fire.
			singElement = new float[(int)eBonus.max - (int)eBonus.fire];
			for( int i=0; i<(int)eBonus.max - (int)eBonus.fire; ++i ) {
				singElement[i] = 1.0f;
			}
		}
	};
	
	public SkillBonusData[] skillBonus;

	public static GameObject thisObj;

	public enum eBonus
	{
		str,
		inte,
		agi,
		luk,
		def,
		mdef,
		rec,
		fire,
		ice,
		thunder,
		wind,
		earch,
		saint,
		water,
		dark,
		max,
	}

	void Start()
	{
		thisObj = this.gameObject;
		skillBonus = new SkillBonusData[skillBonusMax];
		for( int i=0; i<skillBonusMax; ++i ) {
			skillBonus[i] = new SkillBonusData();
		}
	}

	void Update()
	{
	}
	/// <summary>
	/// Matching compares data.id with stored ids, which are slot indices, so a record is
	/// overwritten only when the caller passes the index returned earlier. The record is stored by
	/// reference and its id set to the slot index, so the caller's object changes too. Returns -1
	/// when all five slots are taken.
	/// </summary>
	public int SetSkillState( SkillBonusData data )
	{
		// 既に登録済みのスキルなら上書き
		for( int i=0; i<skillBonusMax; ++i ) {
			if( skillBonus[i].id == -1 ) continue;
			if( skillBonus[i].id == data.id ) {
				skillBonus[i] = data;
				skillBonus[i].id = i;
				return i;
			}
		}

		// 新規登録
		for( int i=0; i<skillBonusMax; ++i ) {
			if( skillBonus[i].id != -1 ) continue;
			skillBonus[i] = data;
			skillBonus[i].id = i;
			return skillBonus[i].id;
		}
		return -1;
	}

	public void ResetSkillState( int id )
	{
		if( id == -1 ) return;
		// Resets the stored record in place, freeing the slot; being the caller's registered
		// object, that object is reset too.
		skillBonus[id].Initialize();
	}

	public float GetSkillRateSub( eBonus param )
	{
		// Rates combine by adding each record's offset from 1.0, while def and mdef sum flat
		// values from 0: str rates 1.2 and 1.5 give 1.0 + 0.2 + 0.5 = 1.7.
		float skillParam = 1.0f;
		if( ( param == eBonus.def ) || ( param == eBonus.mdef ) ) {
			skillParam = 0.0f;
		}

		for( int i=0; i<skillBonusMax; ++i ) {
			if( skillBonus[i].id == -1 ) continue;
			switch( param )
			{
				case eBonus.str:
					// A zero value is skipped, as if the record set nothing for this stat.
					if( skillBonus[i].singStrRate == 0.0f ) continue;
					skillParam += ( skillBonus[i].singStrRate - 1.0f );
					break;
				case eBonus.inte:
					if( skillBonus[i].singIntRate == 0.0f ) continue;
					skillParam += ( skillBonus[i].singIntRate - 1.0f );
					break;
				case eBonus.agi:
					if( skillBonus[i].singAgiRate == 0.0f ) continue;
					skillParam += ( skillBonus[i].singAgiRate - 1.0f );
					break;
				case eBonus.luk:
					if( skillBonus[i].singLukRate == 0.0f ) continue;
					skillParam += ( skillBonus[i].singLukRate - 1.0f );
					break;
				case eBonus.def:
					if( skillBonus[i].singDefNum == 0 ) continue;
					skillParam += skillBonus[i].singDefNum;
					break;
				case eBonus.mdef:
					if( skillBonus[i].singMdefNum == 0 ) continue;
					skillParam += skillBonus[i].singMdefNum;
					break;
				case eBonus.rec:
					if( skillBonus[i].singRecRate == 0.0f ) continue;
					skillParam += ( skillBonus[i].singRecRate - 1.0f );
					break;
				case eBonus.fire:
				case eBonus.ice:
				case eBonus.thunder:
				case eBonus.wind:
				case eBonus.earch:
				case eBonus.saint:
				case eBonus.water:
				case eBonus.dark:
					int elementParam = (int)param - (int)eBonus.fire;
					if( skillBonus[i].singElement[elementParam] == 0.0f ) continue;
					skillParam += ( skillBonus[i].singElement[elementParam] - 1.0f );
					break;
			}

		}
		return skillParam;
	}

	public static float GetSkillRate( eBonus param )
	{
		if( thisObj == null ) { return 1.0f; }
		return thisObj.GetComponent<PlayerJobSkillBonus>().GetSkillRateSub( param );
	}
}

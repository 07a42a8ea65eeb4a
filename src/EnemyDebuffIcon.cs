/*
 * Tracks up to six buff and debuff icons over an enemy, pairing each iconData slot by index with a
 * GameObject in gobjIconSet. Add is the entry point: it refreshes a slot that already holds the
 * type, or passes the type to Set, which fills the first free slot and takes the sprite from
 * iconName. UpdateTurn and UpdateCount count slots down and free them when they reach zero. The
 * Reset and query methods scan the same arrays, treating types from debuffStart upward as debuffs.
 * iconData is built by Start or Initialize, whichever runs first, and every other method expects
 * it to exist.
 */
using UnityEngine;

public class EnemyDebuffIcon : MonoBehaviour {
	/// <summary>
	/// Number of slots. gobjIconSet needs at least this many entries, and once every slot is in use
	/// Set drops new types.
	/// </summary>
	public const int c_IconMax = 6;
	
	public GameObject[] gobjIconSet = null;

	/// <summary>
	/// Values index iconName, so both lists must keep the same order; IconData.Initialize sets none
	/// to mark a free slot.
	/// </summary>
	public enum eType{
		none = 0,
		
		AtkUp,		//ATKupアイコンが出る
		MgcUp,		//MATKupアイコンが出る
		DefUp,		//DEFupアイコンが出る
		MdefUp,		//MDEFupアイコンが出る
		Reflecting,	//ReflectPアイコンが出る
		Fire,		//0アイコンが出る
		Ice,		//1アイコンが出る
		Thunder,	//2アイコンが出る
		Earth,		//3アイコンが出る
		Fly,		//Floatアイコンが出る
		AtkDown,	//ATKdownアイコンが出る
		DefDown,	//DEFdownアイコンが出る
		DefErase,	//DEFdownアイコンが出る
		MdefErase,	//MDEFdownアイコンが出る
		Poison,		//Poisonアイコンが出る
		Darkness,	//Darkアイコンが出る
		Slip,		//SlipPアイコンが出る
		DamageDown,	//ATKdownアイコンが出る
		Silence,	//Silenceアイコンが出る
		Stop,		//Stopアイコンが出る
		Zombie,		//Zombieアイコンが出る
		Paralysis,	//Paralysisアイコンが出る
		Critical,	//CriWeakアイコンが出る
		DefCut,		//DEFdownアイコンが出る
		MdefCut,	//MDEFdownアイコンが出る
		HealDown,	//Curseアイコンが出る
		ReceivePhysicalUp,//DEFdownアイコンが出る
		ReceiveMagicUp,//MDEFdownアイコンが出る
		Saint,		//4アイコンが出る
		Dark,		//5アイコンが出る
		ShootOverlaid,//Targetアイコンが出る（Targetアイコンの使いまわし）
		MineBullets,//Jiraiアイコンが出る（Jiraiアイコンの使いまわし）
		Charge,		//ATKupアイコンが出る（ATKupアイコンの使いまわし）
		CatchOut,	//CatchOutアイコンが出る
		ReceiveUpStack,//DEFdownアイコンが出る（DEFdownアイコンの使いまわし）
		ReceiveUp,	//DEFdownアイコンが出る（DEFdownアイコンの使いまわし）
		Bio,		//Poisonアイコンが出る（Poisonアイコンの使いまわし）
		
		max,
		
		/// <summary>
		/// Comparisons with this value split buffs (AtkUp to Reflecting) from debuffs (Fire to Bio)
		/// in AddDebuffTurn, ResetBuff, ResetDebuff and IsSetDebuff.
		/// </summary>
		debuffStart = Fire,	// デバフ開始位置
		
		all = -1,
	}
	
	/// <summary>
	/// Indexed by (int)eType in Set. Several types share one sprite, so the sprite alone does not
	/// identify the type.
	/// </summary>
	string[] iconName = new string[]{
		string.Empty,			// none
		
		"Bat_AtbIcon_ATKup",	// AtkUp
		"Bat_AtbIcon_MATKup",	// MgcUp
		"Bat_AtbIcon_DEFup",	// DefUp
		"Bat_AtbIcon_MDEFup",	// MdefUp
		"Bat_AtbIcon_ReflectP",	// Reflecting
		"Bat_AtbIcon_0",		// Fire
		"Bat_AtbIcon_1",		// Ice
		"Bat_AtbIcon_2",		// Thunder
		"Bat_AtbIcon_3",		// Earth
		"Bat_AtbIcon_Float",	// Fly
		"Bat_AtbIcon_ATKdown",	// AtkDown
		"Bat_AtbIcon_DEFdown",	// DefDown
		"Bat_AtbIcon_DEFdown",	// DefErase
		"Bat_AtbIcon_MDEFdown",	// MdefErase
		"Bat_AtbIcon_Poison",	// Poison
		"Bat_AtbIcon_Dark",		// Darkness
		"Bat_AtbIcon_SlipP",	// Slip
		"Bat_AtbIcon_ATKdown",	// DamageDown
		"Bat_AtbIcon_Silence",	// Silence
		"Bat_AtbIcon_Stop",		// Stop
		"Bat_AtbIcon_Zombie",	// Zombie
		"Bat_AtbIcon_Paralysis",// Paralysis
		"Bat_AtbIcon_CriWeak",	// Critical
		"Bat_AtbIcon_DEFdown",	// DefCut
		"Bat_AtbIcon_MDEFdown",	// MdefCut
		"Bat_AtbIcon_Curse",	// HealDown
		"Bat_AtbIcon_DEFdown",	// ReceivePhysicalUp
		"Bat_AtbIcon_MDEFdown",	// ReceiveMagicUp
		"Bat_AtbIcon_4",		// Saint
		"Bat_AtbIcon_5",		// Dark
		"Bat_AtbIcon_Target",	// ShootOverlaid
		"Bat_AtbIcon_Jirai",	// MineBullets
		"Bat_AtbIcon_ATKup",	// Charge
		"Bat_AtbIcon_CatchOut",	// CatchOut
		"Bat_AtbIcon_DEFdown",	// ReceiveUpStack
		"Bat_AtbIcon_DEFdown",	// ReceiveUp
		"Bat_AtbIcon_Poison",	// Bio
	};

	/// <summary>
	/// turn is the number of remaining turns, which UpdateTurn counts down; count is the number of
	/// remaining uses, which UpdateCount counts down; param0 and param1 hold effect amounts for
	/// callers.
	/// </summary>
	public struct IconData{
		public bool isSet;
		public eType type;
		public int turn;
		public int count;
		public int param0;
		public int param1;
		public bool isExtension;// buffを延長したかどうか

		public void Initialize(){
			isSet = false;
			type = eType.none;
			turn = 0;
			count = 0;
			param0 = 0;
			param1 = 0;
			isExtension = false;
		}
	}

	IconData[] iconData = null;

	// ------------------------------------------------------------

	void Start(){
		// Initialize may call this before Unity does, and the guard stops Unity's later call from
		// wiping slots that are already filled.
		if(iconData != null) return;
		iconData = new IconData[c_IconMax];
		for(int i=0;i<c_IconMax;i++){
			iconData[i].Initialize();
		}
	}

	public void Initialize(float transZ){
		if(iconData == null){
			Start();
		}
		for(int i=0;i<c_IconMax;i++){
			// Only z is written here and only y in SetTransY, so neither call undoes the other;
			// existing slot data is kept and only the objects are hidden.
			Vector3 pos = gobjIconSet[i].transform.localPosition;
			pos.z = transZ;
			gobjIconSet[i].transform.localPosition = pos;
			gobjIconSet[i].SetActive(false);
		}
	}

	public void SetTransY(float transY){
		for(int i=0;i<c_IconMax;i++){
			Vector3 pos = gobjIconSet[i].transform.localPosition;
			pos.y = transY;
			gobjIconSet[i].transform.localPosition = pos;
		}
	}

	public void UpdateTurn(){
		for(int i=0;i<c_IconMax;i++){
			// Count-only entries (turn 0) are left to UpdateCount; hidden icons are skipped, so
			// their turns freeze while SetActive(false) holds.
			if(!iconData[i].isSet)		continue;
			if(iconData[i].turn <= 0)	continue;
			if(!gobjIconSet[i].activeSelf)continue;

			// Example: turn 2 shows 1 after one call, and the next call reaches 0, clears the slot
			// and hides it so Set can reuse it.
			iconData[i].turn--;
			gobjIconSet[i].GetComponentInChildren<UILabel>().text = iconData[i].turn.ToString();
		
			// 終了したやつはInitializeする
			if(iconData[i].turn == 0){
				iconData[i].Initialize();
				gobjIconSet[i].SetActive(false);
			}
		}
	}

	public void UpdateCount(eType type){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].count <= 0)	continue;
			if(!gobjIconSet[i].activeSelf)continue;
			// An entry with both turn and count ends at whichever reaches zero first; the label
			// shows the value that changed last.
			if(iconData[i].type != type)continue;

			iconData[i].count--;
			gobjIconSet[i].GetComponentInChildren<UILabel>().text = iconData[i].count.ToString();

			// 終了したやつはInitializeする
			if(iconData[i].count == 0){
				iconData[i].Initialize();
				gobjIconSet[i].SetActive(false);
			}
		}
	}

	public void SetParam(eType type, int param0, int param1){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			// A param of -1 keeps the stored value, so SetParam(t, 50, -1) changes only param0; a
			// type without a slot is ignored, not added.
			if(iconData[i].type != type)continue;

			// アイコンの効果量変更
			if(param0 != -1)	iconData[i].param0 = param0;
			if(param1 != -1)	iconData[i].param1 = param1;
		}
	}

	public void Add(eType type, int turn, int count = 0, int param0 = 0, int param1 = 0){
		if(turn == 0 && count == 0){
			return;
		}

		// すでに指定のアイコン中の場合、ターン数を上書き
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].type != type)continue;

			// The slot may have been hidden by SetActive(false), so refreshing it shows it again;
			// the sprite stays because the type is unchanged.
			if(!gobjIconSet[i].activeSelf){
				gobjIconSet[i].SetActive(true);
			}
			iconData[i].turn = turn;
			iconData[i].count = count;
			iconData[i].param0 = param0;
			iconData[i].param1 = param1;
			iconData[i].isExtension = false;

			// Turns take priority over count: turn 0 with count 3 shows 3, and when neither is
			// positive the label is blank.
			if(turn > 0){
				gobjIconSet[i].GetComponentInChildren<UILabel>().text = turn.ToString();
			}
			else if(count > 0){
				gobjIconSet[i].GetComponentInChildren<UILabel>().text = count.ToString();
			}
			else{
				gobjIconSet[i].GetComponentInChildren<UILabel>().text = string.Empty;
			}

			return;
		}

		// 新規のアイコンを表示
		Set(type, turn, count, param0, param1);
	}
	
	void Set(eType type, int turn, int count, int param0, int param1 = 0){
		if(turn == 0 && count == 0){
			return;
		}
		
		// The first pass refuses a type that already has a slot, and the second pass takes the
		// first free slot.
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)continue;

			// すでに存在しているのに新規にSetされた場合
			if(iconData[i].type == type)return;
		}

		for(int i=0;i<c_IconMax;i++){
			if(iconData[i].isSet) continue;

			iconData[i].isSet	= true;
			iconData[i].turn	= turn;
			iconData[i].count	= count;
			iconData[i].type	= type;
			iconData[i].param0	= param0;
			iconData[i].param1	= param1;
			iconData[i].isExtension	= false;

			gobjIconSet[i].SetActive(true);
			gobjIconSet[i].GetComponentInChildren<UISprite>().spriteName = iconName[(int)type];
			
			if(turn > 0){
				gobjIconSet[i].GetComponentInChildren<UILabel>().text = turn.ToString();
			}
			else if(count > 0){
				gobjIconSet[i].GetComponentInChildren<UILabel>().text = count.ToString();
			}
			else{
				gobjIconSet[i].GetComponentInChildren<UILabel>().text = string.Empty;
			}
			break;
		}
	}

	public void AddDebuffTurn(int addTurn){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].turn <= 0)	continue;
			// Only turn-based debuffs are extended, and each only once, until Add, Initialize or
			// SetExtension clears isExtension; turn 2 with addTurn 3 becomes 5, and a second call
			// leaves it at 5.
			if((int)iconData[i].type < (int)eType.debuffStart)continue;
			if(iconData[i].isExtension)	continue;

			iconData[i].turn += addTurn;
			gobjIconSet[i].GetComponentInChildren<UILabel>().text = iconData[i].turn.ToString();
			iconData[i].isExtension = true;
		}
	}

	public void SetExtension(eType type, bool isExtension){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].type != type)continue;
			
			iconData[i].isExtension = isExtension;
		}
	}

	public int GetSetNum(eType type){
		// Add and Set never give one type two slots, so the result is 0 or 1.
		int num = 0;
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].type == type){
				num++;
			}
		}
		return num;
	}

	public int GetTurn(eType type){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].type == type){
				return iconData[i].turn;
			}
		}
		// A count-only entry also returns 0, so 0 does not by itself mean the type is absent.
		return 0;
	}

	public void SetActive(bool active){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)continue;
			gobjIconSet[i].SetActive(active);
		}
	}

	public void Reset(){
		for(int i=0;i<c_IconMax;i++){
			iconData[i].Initialize();
			gobjIconSet[i].SetActive(false);
		}
	}
	
	public void Reset(eType type){
		for(int i=0;i<c_IconMax;i++){
			if(iconData[i].type != type)continue;
			iconData[i].Initialize();
			gobjIconSet[i].SetActive(false);
		}
	}

	public void ResetBuff(){
		for(int i=0;i<c_IconMax;i++){
			if((int)iconData[i].type >= (int)eType.debuffStart)continue;
			iconData[i].Initialize();
			gobjIconSet[i].SetActive(false);
		}
	}

	public void ResetBuff(eType type){
		for(int i=0;i<c_IconMax;i++){
			if(iconData[i].type != type)continue;
			iconData[i].Initialize();
			gobjIconSet[i].SetActive(false);
		}
	}

	public void ResetDebuff(){
		for(int i=0;i<c_IconMax;i++){
			if((int)iconData[i].type < (int)eType.debuffStart)continue;
			iconData[i].Initialize();
			gobjIconSet[i].SetActive(false);
		}
	}

	public bool IsSetDebuff(){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)continue;
			if((int)iconData[i].type >= (int)eType.debuffStart)return true;
		}
		return false;
	}

	public IconData[] GetIconDatas(){
		// Returns the live array, so caller changes alter the slots; the value is null until Start
		// or Initialize has run.
		return iconData;
	}

	public IconData GetDataOne(eType type){
		for(int i=0;i<c_IconMax;i++){
			if(!iconData[i].isSet)		continue;
			if(iconData[i].type == type){
				return iconData[i];
			}
		}
		// No slot holds the type, so the default value is returned with isSet false; a found entry
		// comes back as a copy because IconData is a struct.
		return new IconData();
	}
	
	public bool IsSet(){
		for(int i=0;i<c_IconMax;i++){
			if(iconData[i].isSet){
				return true;
			}
		}
		return false;
	}
}

/*
 * Holds the player's saved state as nested data classes, along with static file names and version
 * numbers for the files kept under Unity's persistent data path. Core, Point, Unit and Item carry
 * account, currency, unit and item data. Tutorial, Option, Sort, EventAnnounce and StoreKit
 * classes carry the smaller settings and records. Constructors create empty collections, so
 * callers can add to them without null checks, and Unit.getParty creates missing parties on
 * demand. Setters for the main currencies raise MainMenuScript.MenuUINumUpdate so a menu can
 * redraw its numbers, and the Item lookups scan their dictionaries one entry at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ユーザーデータクラス
public class UserData{
	// アカウントデータFileName  
	public static string SaveDataFileName = Application.persistentDataPath + "/usr.pfb";
	public static string SaveDataCryptoKey = "UserDataCore";

	// チュートリアルデータバージョン
	public static uint TutorialDataVersion = 1;
	// チュートデータFileName  
	public static string TutorialDataFileName = Application.persistentDataPath + "/tutorialdata.dat";

	// チュートリアルデータVer2バージョン
	public static uint Tutorial2DataVersion = 1;
	// チュートデータVer2FileName  
	public static string Tutorial2DataFileName = Application.persistentDataPath + "/tutorialdata2.dat";

    // オプションデータバージョン
    public static uint OptionDataVersion = 1;
    // オプションデータFileName  
    public static string OptionDataFileName = Application.persistentDataPath + "/optiondata.dat";

    // 通知種別キー
    public static string[] NotificationTypeKey = {
        "stamina",
        "plate",
        "max",
    };

    // ソート・フィルター項目datデータFileName  
    public static string SortDataFileName = Application.persistentDataPath + "/sortdata.dat";

    // アナウンスデータバージョン
    public static uint AnnounceDataVersion = 1;

    // アナウンスFileName  
    public static string AnnounceDataFileName = Application.persistentDataPath + "/announce.dat";

    // StoreKitトランザクションデータバージョン
    public static uint StoreKitTransactionDataVersion = 1;

    // StoreKitトランザクションデータFilePath
    public static string StoreKitTransactionDataFileName = Application.persistentDataPath + "/storekit.dat";

    /**
	@brief	ローカルのデータが使用されるディレクトリのパス。
			店舗モードでは通常のデータディレクトリの他に、別の保存先になっているためpublicだが参照場所を一本化しておく。
	*/
    public static string MasterSaveDirectory = Application.temporaryCachePath + "/local/";

    // セーブデータ
    public class Save{
        public string Uuid { get; set; }
		/// <summary>
		/// Uuid is the only data and starts as null.
		/// </summary>
		public Save(){
		}
	}
	
	// コアデータ
	public class Core {
		public uint Ver { get; set; }    // コアデータバージョン([節]_[版].[改] : 01_00.00～)
		public uint NativeUserID { get; set; }      // ダウンロードで取得したユーザーのNativeのパッケージに埋め込まれているID
		public int Exp { get; set; }    // 経験値
		public int Rank { get; set; }    // ランク
		public int RankMax { get; set; }    // 取得可能な最大ランク
		public int Stamina { get; set; }    // スタミナ（体力）
		public int StaminaMax { get; set; }    // スタミナ最大
		public int StaminaInterval { get; set; }    //スタミナ回復に必要な時間	
		public int HarvestInterval { get; set; }    // クエリタイム回復の時間
		/// <summary>
		/// The nullable DateTime lets a missing time be told apart from any real date.
		/// </summary>
		public DateTime? StaminaUseTime { get; set; } // システム時間   <<<1.5.3
		public DateTime? PlateSearch { get; set; } // 次回プレート抽出可能日時
		public string SessionID { get; set; }        // 通信時に必要なセッション
		public List<u_quest_progress> QuestProgress { get; set; } // 起動したクエストの進行
		public string UserName { get; set; }    // ユーザー名
		public string MasterDataVersion { get; set; }    // マスターデータバージョン
		public string[] Tips{ get; set; }    // 保持しているTIPS
		public Dictionary<int, u_quest_gil> GilQuest { get; set; }    //分岐クエスト
		public List<int> PlayerTitle { get; set; }    //プレイヤー称号
		public int NowTitle { get; set; }    //現在称号
		
		/// <summary>
		/// The auto-properties have no initialisers, so each null check is true on a new object and
		/// every collection starts empty.
		/// </summary>
		public Core(){
            if ( QuestProgress == null ){
				QuestProgress = new List<u_quest_progress>();
			}
            if ( GilQuest == null ){
				GilQuest = new Dictionary<int, u_quest_gil>();
			}
            if ( PlayerTitle == null ){
                PlayerTitle = new List<int>();
            }

			// Tips always gets five slots, each null, whatever was there before.
			Tips = new string[5];
		}
	}

	// プレイヤー所持品
	public class Point{
		/// <summary>
		/// Every assignment sets MainMenuScript.MenuUINumUpdate to true, even when the new value
		/// equals the old one; reads only return the field.
		/// </summary>
		public int Gil { 
			get {
				return gil;
			}
			set {
				gil = value;
                MainMenuScript.MenuUINumUpdate = true;
            }
		}    // ギル
		public int Gem { 
			get {
				return gem;
			}	
			set {
				gem = value;
                MainMenuScript.MenuUINumUpdate = true;
            }
		}    // ジェム
		public int FriendPoint { 
			get {
				return friendPoint;
			}
			set {
				friendPoint = value;
                MainMenuScript.MenuUINumUpdate = true;
            }
		}    // 友情ポイント

		/// <summary>
		/// The flag is raised only when a whole array is assigned. Writing one slot, as in
		/// Element[2] = 5, goes through the getter and leaves MenuUINumUpdate unchanged.
		/// </summary>
		public int[] Element { 
			get {
				return element;
			}
			set {
				element = value;
                MainMenuScript.MenuUINumUpdate = true;
            }
		}

		/// <summary>
		/// MogPoint, MogGoldTicket and MogSilverTicket store their value without raising
		/// MenuUINumUpdate, unlike Gil, Gem, FriendPoint and Element.
		/// </summary>
		public int MogPoint { 
			get {
				return mogPoint;
			}
			set {
				mogPoint = value;
			}
		}

		public int MogGoldTicket { 
			get {
				return mogGoldTicket;
			}
			set {
				mogGoldTicket = value;
			}
		}

		public int MogSilverTicket { 
			get {
				return mogSilverTicket;
			}
			set {
				mogSilverTicket = value;
			}
		}

		// モーグリ関連
		public int MogNut { get; set; }
		/// <summary>
		/// MogNut and Frog are plain auto-properties and also leave the menu flag alone.
		/// </summary>
		public int Frog { get; set; }

		/// <summary>
		/// These fields back the properties above; setting them directly skips the MenuUINumUpdate
		/// flag.
		/// </summary>
		private int gil;
		private int gem;
		private int friendPoint;
		private int[] element;
		private int mogPoint;
		private int mogGoldTicket;
		private int mogSilverTicket;

		/// <summary>
		/// element is null on a new object, so it becomes six zeros, and the three counters start
		/// at 0.
		/// </summary>
		public Point(){
			if ( element == null ) {
				element = new int[6];
			}
		}
	}

	// プレイヤー所持ユニット
	public class Unit{
        // ユニット所持リスト
        public Dictionary<string, u_character> PossData { get; set; }
        // 隊列番号
        public int CurrentPartyNo { get; set; }
        // 編成リスト
        public Dictionary<int, u_user_party> PartyData { get; set; }
        // ユニット所持上限
        public int InventoryNum { get; set; }
        // ユニット所持ストーリー用上限
        public int InventoryNum_Quest { get; set; }
        // リーダーユニット
        public string LeaderID { get; set; }
        // 記憶の結晶
        public Dictionary<string, Dictionary<int, u_gilgamesh>> Mastery { get; set; }
        // 編成サポートスロット解放数
        public int OrganizeSupportNum { get; set; }
        // チョコボ情報
        public Dictionary<string, u_character> Chocobo { get; set; }
        
        /// <summary>
        /// The four dictionaries start empty, while CurrentPartyNo, the inventory limits and
        /// OrganizeSupportNum start at 0 and LeaderID starts as null.
        /// </summary>
        public Unit() {
            if ( PossData == null ) {
                PossData = new Dictionary<string, u_character>();
            }

            if ( PartyData == null ) {
                PartyData = new Dictionary<int, u_user_party>();
            }

            if ( Mastery == null ) {
                Mastery = new Dictionary<string, Dictionary<int, u_gilgamesh>>();
            }

            if ( Chocobo == null ) {
                Chocobo = new Dictionary<string, u_character>();
            }
        }

        // 現在の編成を取得する
        public u_user_party getCurrentParty() {
            // getParty creates the party if it is missing, so this never gives null.
            return getParty( CurrentPartyNo );
        }

        // IDから隊列を取る
        public u_user_party getParty( int pid ) {
            // 取得
            if ( PartyData.ContainsKey( pid ) ) {
                // A stored party is returned as is, so repeated calls for one pid give the same
                // object.
                return PartyData[pid];
            }

            // For a missing pid, e.g. 3, a default party is built and stored. It gets 4 empty
            // chara entries, 4 equip lists of 5 empty strings each, and 5 empty support entries.
            // The chara, equip and support lists must already exist on a new u_user_party, because
            // Add is called on them directly.
            u_user_party party = new u_user_party();
            party.Pid = pid;

            // 初期データ設定
            for ( int i = 0; i < 4; i++ ) {
                party.chara.Add( string.Empty );

                List<string> data = new List<string>();
                for ( int j = 0; j < 5; j++ ) {
                    data.Add( string.Empty );
                }
                party.equip.Add( data );
            }

            // The party is stored before its support slots are filled; the dictionary holds the
            // same reference, so those slots still appear in the stored party.
            PartyData.Add( pid, party );

            for( int i = 0; i < 5; i++ ){
                party.support.Add( string.Empty );
            }

            return party;
        }

        /// <summary>
        /// Counts owned entries whose unit data Id matches, scanning all of PossData. Separate
        /// copies count separately, so three entries with Id 1001 give 3, and no match gives 0.
        /// </summary>
        public uint getUnitNum( int id ) {
            uint Num = 0;
            foreach ( var Data in PossData ) {
                if ( Data.Value.getUnitData().Id == id ) {
                    Num++;
                }
            }
            return Num;
        }
    }
    
    // プレイヤー所持ユニットアイテム
    public class Item{
		// 所持リスト
        public Dictionary<string, u_item> PossData{ get; set; }
		// アイテムの所持数
        public int InventoryNum{ get; set; }
		// ストーリー用アイテム所持数
        public int InventoryNum_Quest{ get; set; }
		// 所持リキャスト
        public List<string> LeaderItemID{ get; set; }
		// ストック
        public Dictionary<string, u_stock> Stock{ get; set; }
        
        /// <summary>
        /// The three collections start empty; InventoryNum and InventoryNum_Quest start at 0.
        /// </summary>
        public Item() {
            if ( PossData == null ) {
                PossData = new Dictionary<string, u_item>();
            }

            if ( LeaderItemID == null ) {
                LeaderItemID = new List<string>();
            }

            if ( Stock == null ) {
                Stock = new Dictionary<string, u_stock>();
            }
        }

        // ストーリー用・外部用アイテムデータ取得
		public u_item getItemData( string char_id, int slot_no ){
			// A null or empty char_id returns null without scanning. Otherwise the first entry in
			// dictionary order whose OwnerId and EquipSlot both match is returned, or null if none
			// match.
			u_item result = null;
			if(! string.IsNullOrEmpty(char_id)){
				foreach( var Data in PossData ){
					if( Data.Value.OwnerId == char_id && Data.Value.EquipSlot == slot_no ){
						result = Data.Value;
						break;
					}
				}
			}
			return result;
		}

        // 外部用 武器・アビリティの統括データ取得
		public object getEquipData( string char_id, int slot_no ){
			// Looks up the equipped item through getItemData, then casts its Kind to SlotItemKind.
			// Weapon reads UnitWeaponData and Ability reads UnitAbilityData, both keyed by the
			// item's Iid. Any other kind, or no item in the slot, gives null.
			object data = null;
			u_item item = getItemData( char_id, slot_no );
			if( item != null ){
                switch ( ( MasterData.SlotItemKind )item.Kind ) {
                case MasterData.SlotItemKind.Weapon:
                    data = MasterData.UnitWeaponData[item.Iid];
                    break;

                case MasterData.SlotItemKind.Ability:
                    data = MasterData.UnitAbilityData[item.Iid];
                    break;
                }
			}
			return data;
		}

		// ストック数をセット
        public void setStock( int iid, uint num ) {
            // Updates the first stock entry whose Iid matches and stops. If none matches, nothing
            // is added. Assigning a member of a stored value compiles only for a reference type,
            // so this changes the stored object without altering the dictionary, and the
            // enumeration stays valid.
            foreach ( var list in Stock ) {
				if( list.Value.Iid == iid ){
                    Stock[list.Key].Num = num;
                    break;
                }
            }
        }
        
		// ストック数を取得
        public uint getStock( int iid ) {
            // Returns the Num of the first entry with a matching Iid, or 0. A missing entry and an
            // entry holding zero look the same to the caller.
            foreach ( var list in Stock ) {
				if( list.Value.Iid == iid ){
                    return Stock[list.Key].Num;
                }
            }
            return 0;
        }

		// アイテムの所持数を取得
        public uint getItem( int type, int iid ) {
            // Maps the item type to the Kind code stored on items: weapon to 0, ability to 2,
            // material to 3. Kind 1 is never produced here.
            int kind;
            switch ( (Define.eItemType)type ) {
            case Define.eItemType.weapon:
              kind = 0;
                break;
              case Define.eItemType.ability:
                  kind = 2;
                break;
              case Define.eItemType.material:
                  kind = 3;
                break;
            case Define.eItemType.stock:
                // Stock items are counted by getStock instead of PossData, and any type not listed
                // returns 0.
                return getStock( iid );            // ストック品は別処理へ
            default:
                return 0;
            }
            // Counts owned entries matching both kind and iid, so two ability entries with Iid 50
            // give 2 for an ability request for 50.
            uint num = 0;
            foreach ( var list in PossData ) {
                if ( list.Value.Kind == kind && list.Value.Iid == iid ) {
                    num++;
                }
            }
            return num;
        }
    }
	
	/// <summary>
	/// Progress starts at 0, and MenuList gets one flag per eMenuTutoOld member before max, 12 in
	/// all, each false.
	/// </summary>
	public class Tutorial{
		public int Progress{ get; set; }
		public bool[] MenuList{ get; set; }

		public Tutorial() {
            Progress = 0;
            MenuList = new bool[( int )eMenuTutoOld.max];
            for ( int i = 0; i < ( int )eMenuTutoOld.max; i++ ) {
                MenuList[i] = false;
            }
		}
	}

    // チュートリアルVer2
    public class Tutorial2
    {
        public int Progress { get; set; }
        public bool[] MenuList { get; set; }

        /// <summary>
        /// Sized by the same eMenuTutoOld enum as Tutorial, so its MenuList also holds 12 flags,
        /// each false.
        /// </summary>
        public Tutorial2()
        {
            Progress = 0;
            MenuList = new bool[(int)eMenuTutoOld.max];
            for (int i = 0; i < (int)eMenuTutoOld.max; i++)
            {
                MenuList[i] = false;
            }
        }
    }

    /// <summary>
    /// max is not a menu; it is the count and serves as the MenuList array length. Adding a member
    /// before max lengthens the MenuList arrays of both tutorial classes.
    /// </summary>
    public enum eMenuTutoOld {
        plate,          // プレート
        plateDeposit,   // メモリアクリスプレート
        quest,          // クエスト
        party,          // 編成
        partySetting,   // 編成設定
        characterList,  // キャラ一覧
        itemList,       // アイテム一覧
        fusion,         // 合成
        alchemy,        // アルケミー
        shop,           // ショップ
        friend,         // フレンド
        other,          // その他
        max
    };

    /// <summary>
    /// Values run from charaSelect = 0 up to opening = 11, with max = 12 as the count.
    /// </summary>
    public enum eTutorialOld {
        charaSelect = 0,        // ログインからチュートリアル(34)までには使用されていない
        stageSelect1,
        quest1,
        partyCustom,
        quest2,
        abilityCustom,
        quest3,
        nextQuest,
        quest4,
        guestSelect,
        quest5,
        opening,
        max,
    }

    // オプションデータ
    public class Option {
        /// <summary>
        /// NotificationIDs gets one slot per NotificationType before Max, two in all, and -1 marks
        /// an empty slot.
        /// </summary>
        public int[] NotificationIDs;
        public enum NotificationType {
            Stamina,
            Plate,
            Max,
        }

        /// <summary>
        /// Defaults: stamina notice, sound effects and music on, push notifications off, no
        /// notification index (-1), and a frame rate of 60.
        /// </summary>
        public Option() {
            StaminaNext = true;
            SeOn = true;
            BgmOn = true;
            PushNotification = false;
            NotificationIndex = -1;
            NotificationIDs = new int[( int )NotificationType.Max];
            for ( int i = 0; i < ( int )NotificationType.Max; i++ ) {
                NotificationIDs[i] = -1;
            }
            Fps = 60;
        }

        public bool StaminaNext { get; set; }
        public bool SeOn { get; set; }
        public bool BgmOn { get; set; }
        public bool PushNotification { get; set; }
        public int NotificationIndex { get; set; }
        public int Fps { get; set; }
    }

    // ソート・フィルター管理データ
    public class Sort {
        /// <summary>
        /// The constructor leaves the list empty; Initialize must run to fill it with the default
        /// entries.
        /// </summary>
        public Sort() {
            FilterSortSetting = new List<Menu_ItemListScript.FilterSortSet>();
        }

        public List<Menu_ItemListScript.FilterSortSet> FilterSortSetting { get; set; }      // FilterListのSet情報

        // 初期化・データ登録
        public void Initialize() {
            // The null check handles a list set to null after construction. Clear makes repeated
            // calls give the same result instead of appending a second set.
            if ( FilterSortSetting == null ) {
                FilterSortSetting = new List<Menu_ItemListScript.FilterSortSet>();
            }
            FilterSortSetting.Clear();

            // 可否所持アイテムONLY
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // 合成武器素材
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // 進化武器素材
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Job, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );          // JOB素材

            // 記憶の結晶未記憶込み
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Party, false ) );    // 武器メモリア (ゾーン：パーティ)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Register, false ) ); // 武器メモリア (ゾーン：登録数)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // 武器メモリア共通
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // 武器メモリア (フィルタ：エレメント)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Premium, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) ); // プレミア武器メモリア共通
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Premium, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) ); // プレミア武器メモリア (フィルタ：使用率上位順)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // アビリティメモリア (フィルタ：エレメント)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // アビリティメモリア 共通
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // アビリティメモリア (filter:AP向上)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // アビリティメモリア (filter:HP向上)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Job, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );          // JOBスキル化石
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Premium, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) ); // プレミアアビリティメモリア共通
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_JobSkill, -1, -1, Menu_ItemListScript.SortType.Memoria_Str, false ) ); // 重複JOBスキルメモリア 次段階設定値順フィルタ
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Premium, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) ); // プレミアアビリティメモリア (filter:アクセアリー)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Premium, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) ); // プレミアアビリティメモリア (filter:アクセアリー以外)
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Other, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );    // その他 フィルタ

            // ステータスCharLv
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // （武器）状態:魅了
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // （武器）状態:混乱
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // （武器）ステータス:EP赤
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );    // （武器）ステータス:問題
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Max, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );        // メモリア高機能表示
            
            // ゾーン要素：強化クリスタライズ
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Weapon, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );       // メモリア強化

            // メモリア共通
            FilterSortSetting.Add( new Menu_ItemListScript.FilterSortSet( Menu_ItemListScript.FilterType.Memoria_Premium, -1, -1, Menu_ItemListScript.SortType.Memoria_Id, false ) );     // プレミア武器メモリア MastaryMemoriaListScript
        }
    }
#region Event Announce
// EventAnnounce
    public class EventAnnounceJson
    {
        /// <summary>
        /// json starts as an empty string, not null.
        /// </summary>
        public string json;
        public EventAnnounceJson()
        {
            json = string.Empty;
        }
    };

    public class EventAnnounce
    {
        /// <summary>
        /// The type field below is a plain int, so comparing it with these values needs a cast to
        /// int.
        /// </summary>
        public enum Type
        {
            Non = 0,
            LimitedOuest = 1,
            Exabattlia = 2,
            ExabattliaFesta = 3,
        }

        public int id;
        public int type;
        public string filePath;
        public EventAnnounce() { }
    };

    public class EventAnnounceList
    {
        /// <summary>
        /// The list is created when the object is, so it starts empty, not null.
        /// </summary>
        public List<EventAnnounce> list = new List<EventAnnounce>();
        public EventAnnounceList() { }
    };
    
#endregion

#region StoreKit Transaction Count
    /// <summary>
    /// With no constructor, productID starts as null and both counts start at 0.
    /// </summary>
    public class StoreKitTransactionInfo
    {
        public string productID;
        public int transactionCount;
        public int transactionState;
    };

    public class StoreKitTransactionInfoList
    {
        /// <summary>
        /// Starts as an empty list, the same as EventAnnounceList.
        /// </summary>
        public List<StoreKitTransactionInfo> list = new List<StoreKitTransactionInfo>();
        public StoreKitTransactionInfoList() { }
    };

    public class StoreKitTransactionJson
    {
        /// <summary>
        /// Like EventAnnounceJson, json starts empty, not null.
        /// </summary>
        public string json;
        public StoreKitTransactionJson()
        {
            json = string.Empty;
        }
    };
#endregion
}

/*
 * Holds data classes for map tiles, tile animations, blocks and placed objects; MapData is the one
 * class with behavior. A floor's chip array arrives as base64 and must be decoded with Cnv64ToByte
 * before GetChipID returns anything but 0. Passability then looks the chip ID up by its decimal
 * string in the theme's chip dictionary. Placed objects are keyed by "x_y" strings, and lookups
 * treat an object whose isExist is false as absent.
 */
using System.Collections.Generic;

namespace MapFormat
{
	public class ChipSaveData
	{
		public string			type;						//!< タイルset名
		public string			atlasName;					//!< atlas名
		public ChipThemeData	chip;						//!< タイル情報
		
		public ChipSaveData () {}
	}
	
	/// <summary>
	/// 通行属性
	/// </summary>
	public class ChipAttribute
	{
		public bool passable;		// 地上通行可能フラグ
		public bool air_passable;	// 空中通行可能フラグ
		public bool placeable;		// 置けるか
		public bool is_anim;		// アニメチップフラグ

		public ChipAttribute () {}
	}
	
	/// <summary>
	/// チップ単体のデータ
	/// マップエディタで1つのチップの設定項目
	/// </summary>
	public class ChipData
	{
		public int mcid;				//!< タイルid
		public string name;				//!< sprite名
		public ChipAttribute attr;		//!< 属性
		public eChipForm form;			//!< 表示、非表示何か

		public ChipData ()
		{
			
		}
		
		public void SetName( string sprite )
		{
			this.name = sprite;
		}
	}
	
	/// <summary>
	/// 1つのテーマを構成するチップ一式
	/// </summary>
	public class ChipThemeData
	{
		public int revision;										//!< 版リビジョン
		public string theme;										//!< テーマ名
		/// <summary>
		/// IsPassageChip looks entries up by the decimal text of a chip byte, for example "12".
		/// </summary>
		public Dictionary<string, ChipData> dicMapChip;				//!< タイルid : 一つのテーマを構成するパーツ群
	}
	
	/// <summary>
	/// アニメチップの１フレーム分の情報
	/// </summary>
	public class ChipAnimSprite
	{
		public string	name;										//!< 指定フレームの時の名前
		public int		frame;										//!< 開始フレーム番号
		
		public ChipAnimSprite()
		{
			name = string.Empty;
			frame = 0;
		}
		
		public void SetName( string sprite )
		{
			this.name = sprite;
		}
	}
	
	/// <summary>
	/// 1つのアニメを構成する情報
	/// </summary>
	public class ChipAnim
	{
		public string name;											//!< アニメ名称
		public bool isLoop;											//!< ループアニメかどうか
		public string atlas;										//!< atlas名
		public string tag;											//!< design用タグ名称
		public List<ChipAnimSprite> sprList;						//!< 全スプライト
	}
	
	/// <summary>
	/// アニメーション設定受け渡し用クラス
	/// </summary>
	public class ChipAnimControll
	{
		public string tag;											//!< design用タグ名称				
		public int animIndex = 0;
		public float timeSinceLastFrameUpdate = 0.0f;
		public float lastTimeCheck = 0.0f;
		public long frameNext = 0;
		
		public ChipAnim tmpChipAnim;
	}
	
	public class BlockData
	{
		public int id;
		public int w;
		public int h;
		public string theme;
		public string chipArray;			//!< チップを配列で文字列化して画面配置したもの
		public int blockType;
		public int[] pattern;
	}
	
	public class MapObjectCapture
	{
		public int x;						//!< 横位置
		public int y;						//!< 縦位置
		public string type;					//!< オブジェクトの種類
	}
	
	public class MapObjectCaptureUpload
	{
		public int x;						//!< 横位置
		public int y;						//!< 縦位置
		
		public MapObjectCaptureUpload(int cx,int cy)
		{
			x = cx;
			y = cy;
		}
	}
	
	/// <summary>
	/// マップ設置オブジェクト基本情報
	/// </summary>
	public class MapObject
	{
		public MapObjectType type;
		public int					objId;		//!< オブジェクト固有ID
		public int					objCategory;//!< カテゴリ
		public int					x;			//!< 横位置
		public int					y;			//!< 縦位置
		public string				gName;		//!< 書き込みゲームオブジェクトName
		/// <summary>
		/// GetObjType and GetObjID report an object with this flag false as non and -1.
		/// </summary>
		public bool					isExist;	//!< 他のオブジェクトに上書きされてないかどうか(killタイプ)
		public bool					isInvalid;	//!< 不正もの（表示は可能・利用不可）
	}

	/// <summary>
	/// 1フロア分のマップ情報
	/// チップ配列は1チップ1バイト、横並びの行を上から順に並べたもの（index = width * y + x）
	/// </summary>
	public class MapData
	{
		public string				map_data_base64;	//!< チップ配列(base64)
		public int					width;				//!< 横チップ数
		public int					height;				//!< 縦チップ数
		public int					init_x;				//!< 開始横位置
		public int					init_y;				//!< 開始縦位置
		public int					floor;				//!< 階層
		public bool					is_mini_map_all_open;	//!< ミニマップ全開放
		public ChipThemeData		chipTheme;			//!< チップ情報
		/// <summary>
		/// GetMapObj builds the key as x + "_" + y, so an object at (3,7) must be stored under
		/// "3_7". Keys in any other format are never found.
		/// </summary>
		public Dictionary<string, MapObject> dicMapObj;	//!< "x_y" : 設置オブジェクト

		/// <summary>
		/// Stays empty until Cnv64ToByte runs, so every GetChipID call returns 0 before that.
		/// </summary>
		private byte[] chips = new byte[0];

		/// <summary>
		/// base64のチップ配列を展開
		/// </summary>
		public void Cnv64ToByte()
		{
			// Replaces the array on each call, and null or empty text gives an empty array. Text
			// that is not valid base64 makes Convert.FromBase64String throw a FormatException.
			chips = string.IsNullOrEmpty(map_data_base64) ? new byte[0] : System.Convert.FromBase64String(map_data_base64);
		}

		/// <summary>
		/// チップID（マップ外は0）
		/// </summary>
		public int GetChipID(int x, int y)
		{
			// A cell outside the map returns 0, the same value as a real chip 0, so callers cannot
			// tell the two apart.
			if (x < 0 || y < 0 || x >= width || y >= height) return 0;
			// Rows are stored top to bottom. With width 20, cell (3,2) maps to 20 * 2 + 3 = 43.
			int index = width * y + x;
			// Guards against a decoded array shorter than width * height.
			if (index >= chips.Length) return 0;
			// Each chip is one byte, so IDs range from 0 to 255.
			return chips[index];
		}

		/// <summary>
		/// 地上通行可能なチップか
		/// </summary>
		public bool IsPassageChip(int x, int y)
		{
			if (chipTheme == null || chipTheme.dicMapChip == null) return false;
			ChipData cd;
			// A missing theme, a missing key or a missing attr all yield false. An outside cell
			// (ID 0) counts as passable only when chip "0" is defined as passable.
			if (!chipTheme.dicMapChip.TryGetValue(GetChipID(x, y).ToString(), out cd) || cd.attr == null) return false;
			return cd.attr.passable;
		}

		public MapObject GetMapObj(int x, int y)
		{
			MapObject obj;
			if (dicMapObj == null || !dicMapObj.TryGetValue(x + "_" + y, out obj)) return null;
			return obj;
		}

		/// <summary>
		/// 置かれているオブジェクトの種類（無いもの、消えたものはnon）
		/// </summary>
		public MapObjectType GetObjType(int x, int y)
		{
			MapObject obj = GetMapObj(x, y);
			if (obj == null || !obj.isExist) return MapObjectType.non;
			return obj.type;
		}

		/// <summary>
		/// 置かれているオブジェクトのID（無いものは-1）
		/// </summary>
		public int GetObjID(int x, int y)
		{
			MapObject obj = GetMapObj(x, y);
			if (obj == null || !obj.isExist) return -1;
			return obj.objId;
		}

		public void SetMapObjExist(int x, int y, bool exist)
		{
			MapObject obj = GetMapObj(x, y);
			// Does nothing when no object sits at that key. The exist and invalid flags are set
			// independently of each other.
			if (obj != null) obj.isExist = exist;
		}

		public void SetMapObjInvalid(int x, int y, bool invalid)
		{
			MapObject obj = GetMapObj(x, y);
			if (obj != null) obj.isInvalid = invalid;
		}
	}
}

//------------------------------------------------------------------------------
//
//このIDXRESCSファイルは自動生成されました。
//
//------------------------------------------------------------------------------
using UnityEngine;

namespace IdxResCS {
	/// <summary>
	/// IdxRes_Debug_BgmData：IdxRes_Debug_BgmData
	/// </summary>
	public class IdxRes_Debug_BgmData {
		/// <summary> IPHONE_HOME_INDICATOR/IPHONE_HOME_INDICATOR </summary>
		public int id;

		/// <summary> 説明/説明 </summary>
		public string info;

		/// <summary> IPhoneシリーズ/1:IPhoneシリーズ 2:iPad 3:IPhoneロック画面 4:Androidバーコード 5:Androidシリーズ 6:Android戻るキー X:820X540拡張用/IPhoneシリーズ 2:iPad 3:IPhoneロック画面 4:Androidバーコード 5:Androidシリーズ 6:Android戻るキー X:820X540拡張用 </summary>
		public int series;

		/// <summary> ID文字列/ID </summary>
		public string strId;

		/// <summary>
		/// Members count up from 0 with no gaps, so each DataNNN has the value NNN. Max is 77, the
		/// number of entries.
		/// </summary>
		public enum eID
		{
			Data000 = 0,
			Data001,
			Data002,
			Data003,
			Data004,
			Data005,
			Data006,
			Data007,
			Data008,
			Data009,
			Data010,
			Data011,
			Data012,
			Data013,
			Data014,
			Data015,
			Data016,
			Data017,
			Data018,
			Data019,
			Data020,
			Data021,
			Data022,
			Data023,
			Data024,
			Data025,
			Data026,
			Data027,
			Data028,
			Data029,
			Data030,
			Data031,
			Data032,
			Data033,
			Data034,
			Data035,
			Data036,
			Data037,
			Data038,
			Data039,
			Data040,
			Data041,
			Data042,
			Data043,
			Data044,
			Data045,
			Data046,
			Data047,
			Data048,
			Data049,
			Data050,
			Data051,
			Data052,
			Data053,
			Data054,
			Data055,
			Data056,
			Data057,
			Data058,
			Data059,
			Data060,
			Data061,
			Data062,
			Data063,
			Data064,
			Data065,
			Data066,
			Data067,
			Data068,
			Data069,
			Data070,
			Data071,
			Data072,
			Data073,
			Data074,
			Data075,
			Data076,

			/// <summary>
			/// Max equals the number of IDs above it and can serve as the row count.
			/// </summary>
			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData00：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData00 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// IMTutoDataNN has the value NN, and Max is the entry count, 8 here.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData01：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData01 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Nine entries, so Max is 9.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData02：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData02 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eight entries, so Max is 8.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData03：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData03 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eleven entries, so Max is 11.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,
			IMTutoData09,
			IMTutoData10,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData04：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData04 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Ten entries, so Max is 10.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,
			IMTutoData09,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData05：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData05 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Nine entries, so Max is 9.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData06：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData06 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Nine entries, so Max is 9.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData07：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData07 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eight entries, so Max is 8.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData08：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData08 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Twelve entries, so Max is 12.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,
			IMTutoData09,
			IMTutoData10,
			IMTutoData11,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData09：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData09 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Nine entries, so Max is 9.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData10：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData10 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Ten entries, so Max is 10.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,
			IMTutoData09,

			Max,
		}
	}

	/// <summary>
	/// InfoMenuTutorialData11：IdxRes_TestCode
	/// </summary>
	public class InfoMenuTutorialData11 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Nine entries, so Max is 9.
		/// </summary>
		public enum eID
		{
			IMTutoData00 = 0,
			IMTutoData01,
			IMTutoData02,
			IMTutoData03,
			IMTutoData04,
			IMTutoData05,
			IMTutoData06,
			IMTutoData07,
			IMTutoData08,

			Max,
		}
	}

	/// <summary>
	/// MenuTutorialData00：IdxRes_TestCode
	/// </summary>
	public class MenuTutorialData00 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Fifteen entries, so Max is 15.
		/// </summary>
		public enum eID
		{
			MTutoData00 = 0,
			MTutoData01,
			MTutoData02,
			MTutoData03,
			MTutoData04,
			MTutoData05,
			MTutoData06,
			MTutoData07,
			MTutoData08,
			MTutoData09,
			MTutoData10,
			MTutoData11,
			MTutoData12,
			MTutoData13,
			MTutoData14,

			Max,
		}
	}

	/// <summary>
	/// MenuTutorialData01：IdxRes_TestCode
	/// </summary>
	public class MenuTutorialData01 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Nine entries, so Max is 9.
		/// </summary>
		public enum eID
		{
			MTutoData00 = 0,
			MTutoData01,
			MTutoData02,
			MTutoData03,
			MTutoData04,
			MTutoData05,
			MTutoData06,
			MTutoData07,
			MTutoData08,

			Max,
		}
	}

	/// <summary>
	/// MenuTutorialData02：IdxRes_TestCode
	/// </summary>
	public class MenuTutorialData02 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Values are assigned in order, not by the number in the name.
		/// </summary>
		public enum eID
		{
			MTutoData00 = 0,
			MTutoData01,
			MTutoData02,
			MTutoData03,
			MTutoData04,
			MTutoData05,
			MTutoData06,
			MTutoData07,
			MTutoData08,
			MTutoData09,
			MTutoData10,
			MTutoData11,
			MTutoData12,
			MTutoData13,
			MTutoData14,
			MTutoData15,
			MTutoData16,
			/// <summary>
			/// Names 17 and 18 are absent, so MTutoData19 has the value 17 and every later name is
			/// two below its suffix. MTutoData40 is 38, and Max is 39.
			/// </summary>
			MTutoData19,
			MTutoData20,
			MTutoData21,
			MTutoData22,
			MTutoData23,
			MTutoData24,
			MTutoData25,
			MTutoData26,
			MTutoData27,
			MTutoData28,
			MTutoData29,
			MTutoData30,
			MTutoData31,
			MTutoData32,
			MTutoData33,
			MTutoData34,
			MTutoData35,
			MTutoData36,
			MTutoData37,
			MTutoData38,
			MTutoData39,
			MTutoData40,

			Max,
		}
	}

	/// <summary>
	/// MenuTutorialData03：IdxRes_TestCode
	/// </summary>
	public class MenuTutorialData03 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Seventeen entries, so Max is 17.
		/// </summary>
		public enum eID
		{
			MTutoData00 = 0,
			MTutoData01,
			MTutoData02,
			MTutoData03,
			MTutoData04,
			MTutoData05,
			MTutoData06,
			MTutoData07,
			MTutoData08,
			MTutoData09,
			MTutoData10,
			MTutoData11,
			MTutoData12,
			MTutoData13,
			MTutoData14,
			MTutoData15,
			MTutoData16,

			Max,
		}
	}

	/// <summary>
	/// MenuTutorialData04：IdxRes_TestCode
	/// </summary>
	public class MenuTutorialData04 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Values follow declaration order.
		/// </summary>
		public enum eID
		{
			MTutoData00 = 0,
			MTutoData01,
			MTutoData02,
			MTutoData03,
			MTutoData04,
			MTutoData05,
			MTutoData06,
			MTutoData07,
			MTutoData08,
			MTutoData09,
			MTutoData10,
			MTutoData11,
			MTutoData12,
			MTutoData13,
			MTutoData14,
			MTutoData15,
			MTutoData16,
			MTutoData17,
			MTutoData18,
			MTutoData19,
			MTutoData20,
			MTutoData21,
			MTutoData22,
			/// <summary>
			/// Name 23 is absent, so MTutoData24 has the value 23 and the names after it are one
			/// below their suffix. MTutoData28 is 27, and Max is 28.
			/// </summary>
			MTutoData24,
			MTutoData25,
			MTutoData26,
			MTutoData27,
			MTutoData28,

			Max,
		}
	}

	/// <summary>
	/// MenuTutorialData05：IdxRes_TestCode
	/// </summary>
	public class MenuTutorialData05 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eight entries, so Max is 8.
		/// </summary>
		public enum eID
		{
			MTutoData00 = 0,
			MTutoData01,
			MTutoData02,
			MTutoData03,
			MTutoData04,
			MTutoData05,
			MTutoData06,
			MTutoData07,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// QTutoDataNN has the value NN. Thirty-five entries, so Max is 35.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,
			QTutoData20,
			QTutoData21,
			QTutoData22,
			QTutoData23,
			QTutoData24,
			QTutoData25,
			QTutoData26,
			QTutoData27,
			QTutoData28,
			QTutoData29,
			QTutoData30,
			QTutoData31,
			QTutoData32,
			QTutoData33,
			QTutoData34,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData12：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData12 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Twenty entries, so Max is 20.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData13：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData13 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Seven entries, so Max is 7.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData21：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData21 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Twenty-one entries, so Max is 21.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,
			QTutoData20,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData22：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData22 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Twenty entries, so Max is 20.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData23：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData23 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Ninety-one entries, from 00 to 90, so Max is 91.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,
			QTutoData20,
			QTutoData21,
			QTutoData22,
			QTutoData23,
			QTutoData24,
			QTutoData25,
			QTutoData26,
			QTutoData27,
			QTutoData28,
			QTutoData29,
			QTutoData30,
			QTutoData31,
			QTutoData32,
			QTutoData33,
			QTutoData34,
			QTutoData35,
			QTutoData36,
			QTutoData37,
			QTutoData38,
			QTutoData39,
			QTutoData40,
			QTutoData41,
			QTutoData42,
			QTutoData43,
			QTutoData44,
			QTutoData45,
			QTutoData46,
			QTutoData47,
			QTutoData48,
			QTutoData49,
			QTutoData50,
			QTutoData51,
			QTutoData52,
			QTutoData53,
			QTutoData54,
			QTutoData55,
			QTutoData56,
			QTutoData57,
			QTutoData58,
			QTutoData59,
			QTutoData60,
			QTutoData61,
			QTutoData62,
			QTutoData63,
			QTutoData64,
			QTutoData65,
			QTutoData66,
			QTutoData67,
			QTutoData68,
			QTutoData69,
			QTutoData70,
			QTutoData71,
			QTutoData72,
			QTutoData73,
			QTutoData74,
			QTutoData75,
			QTutoData76,
			QTutoData77,
			QTutoData78,
			QTutoData79,
			QTutoData80,
			QTutoData81,
			QTutoData82,
			QTutoData83,
			QTutoData84,
			QTutoData85,
			QTutoData86,
			QTutoData87,
			QTutoData88,
			QTutoData89,
			QTutoData90,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData31：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData31 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Sixty entries, so Max is 60.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,
			QTutoData20,
			QTutoData21,
			QTutoData22,
			QTutoData23,
			QTutoData24,
			QTutoData25,
			QTutoData26,
			QTutoData27,
			QTutoData28,
			QTutoData29,
			QTutoData30,
			QTutoData31,
			QTutoData32,
			QTutoData33,
			QTutoData34,
			QTutoData35,
			QTutoData36,
			QTutoData37,
			QTutoData38,
			QTutoData39,
			QTutoData40,
			QTutoData41,
			QTutoData42,
			QTutoData43,
			QTutoData44,
			QTutoData45,
			QTutoData46,
			QTutoData47,
			QTutoData48,
			QTutoData49,
			QTutoData50,
			QTutoData51,
			QTutoData52,
			QTutoData53,
			QTutoData54,
			QTutoData55,
			QTutoData56,
			QTutoData57,
			QTutoData58,
			QTutoData59,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData41：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData41 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Thirty-one entries, so Max is 31.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,
			QTutoData10,
			QTutoData11,
			QTutoData12,
			QTutoData13,
			QTutoData14,
			QTutoData15,
			QTutoData16,
			QTutoData17,
			QTutoData18,
			QTutoData19,
			QTutoData20,
			QTutoData21,
			QTutoData22,
			QTutoData23,
			QTutoData24,
			QTutoData25,
			QTutoData26,
			QTutoData27,
			QTutoData28,
			QTutoData29,
			QTutoData30,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData51：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData51 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Ten entries, so Max is 10.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,
			QTutoData08,
			QTutoData09,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData52：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData52 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eight entries, so Max is 8.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData53：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData53 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eight entries, so Max is 8.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,

			Max,
		}
	}

	/// <summary>
	/// QuestTutorialData54：IdxRes_TestCode
	/// </summary>
	public class QuestTutorialData54 {
		/// <summary> コマンド/コマンド </summary>
		public int command;

		/// <summary> X座標/座標 x </summary>
		public int posX;

		/// <summary> Y座標/座標 y </summary>
		public int posY;

		/// <summary> 値１/数値データ </summary>
		public int value1;

		/// <summary> 値２/数値データ </summary>
		public int value2;

		/// <summary> パラメータ０/パラメタ </summary>
		public string param0;

		/// <summary> 待ち時間/待ち時間 </summary>
		public int wait;

		/// <summary> Ｙ軸座標/座標 y </summary>
		public int ofsY;

		/// <summary>
		/// Eight entries, so Max is 8.
		/// </summary>
		public enum eID
		{
			QTutoData00 = 0,
			QTutoData01,
			QTutoData02,
			QTutoData03,
			QTutoData04,
			QTutoData05,
			QTutoData06,
			QTutoData07,

			Max,
		}
	}
}

/*
 * Drives the series selection panel: each series shows a title and up to five character
 * illustrations with a staggered slide-in, a frame on its button, and a bonus confirmation window.
 * settingTitle hides the panel and starts a bonus data fetch; finishGetBonusData stores the data,
 * shows the panel and selects a series. setReadyTitle turns the series' character ids into
 * illustration ids, asks the loader for missing atlases and sets illustLoading. Update then waits
 * for the loader's end flag and calls setTitle, which fills in the sprites, positions and
 * animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleDesignation : BodyMenuBase {

	/// シリーズタイトルの一覧
	public List<string> SeriesTitleName = new List<string>()
	{
		"ファイナルファンタジー",
		"ファイナルファンタジーII",
		"ファイナルファンタジーIII",
		"ファイナルファンタジーIV",
		"ファイナルファンタジーV",
		"ファイナルファンタジーVI",
		"ファイナルファンタジーVII",
		"ファイナルファンタジーVIII",
		"ファイナルファンタジーIX",
		"ファイナルファンタジーX",
		"ファイナルファンタジーXI",
		"ファイナルファンタジーXII",
		"ファイナルファンタジーXIII",
		"ファイナルファンタジーXIV"
	};

	/// シリーズ毎の先頭エレメントにシリーズタイトルを仕込んだ表示キャラID一覧
	public List<List<int>> DisplayCid = new List<List<int>>()
	{
		new List<int>{         0, 178, 209, 183,   0 },	// シリーズ０（シリーズタイトルのみ）
		new List<int>{ 42,  43,  44, 45, 224 },	// シリーズ１
		new List<int>{247, 205, 206, 207, 208},	// シリーズ２
		new List<int>{199,  49,  47,  48,  50},	// シリーズ３
		new List<int>{ 59,  60,  62,  61,  63},	// シリーズ４
		new List<int>{ 64,  65,  70,  68, 259},	// シリーズ５
		new List<int>{ 78,  80,  81,  79,  87},	// シリーズ６
		new List<int>{ 88,  92, 187,  94, 245},	// シリーズ７
		new List<int>{ 95,  96,  97,  98, 195},	// シリーズ８
		new List<int>{103, 104, 108, 107, 110},	// シリーズ9
		new List<int>{211, 212, 114, 321, 248},	// シリーズ１０
		new List<int>{115, 119, 116, 117, 193},	// シリーズ１１
		new List<int>{121, 122, 123, 125, 124},	// シリーズ１２
		new List<int>{223, 181, 179, 177, 180},	// シリーズ１３
	};

	/// シリーズ毎の画像の座標
	public List<List<Vector3>> IllustBasePosition = new List<List<Vector3>>()
	{
		new List<Vector3>{new Vector3(      0f, 0f, 0f),	// 空白
						  new Vector3( -175f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3( 175.0f, 55f, 0f),
						  new Vector3(      0f, 0f, 0f), },	// 空白
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
		new List<Vector3>{new Vector3( -240f, 55f, 0f),
						  new Vector3( -120f, 55f, 0f),
						  new Vector3(    0f, 55f, 0f),
						  new Vector3(  120f, 55f, 0f),
						  new Vector3(  240f, 55f, 0f), },
	};
	/// <summary>
	/// Each illustration starts AnimationWidth units along +x from its slot and slides into the
	/// slot over AnimationTime seconds.
	/// </summary>
	public float AnimationWidth = 50f;
	/// <summary>
	/// Frames of delay per shown illustration: the k-th shown one waits AnimationInterval * k
	/// frames.
	/// </summary>
	public int AnimationInterval = 5;
	public float AnimationTime = 0.2f;
	
	/// シリーズ番号、初期化は-1で、0はシリーズタイトルのみ	
	private int selectSeries;
	public int SelectSeries { get { return selectSeries; } }

	private List<UIAtlas> illustAtlas;

	/// <summary>
	/// True from a setReadyTitle load request until Update has applied the illustrations once.
	/// </summary>
	private bool illustLoading;
	
	public GameObject seriesSet;				///< シリーズパネル全体
	public UILabel title;						///< タイトルテキスト
	public List<UISprite> illust;				///< キャライラスト
	public List<GameObject> button;				///< ボタン
	public RookieIllustLoader illustLoader;		///< 画像ロード

	//========================================================

	// ボタン位置：参照用
	public static GameObject	TitleDesignationObject			{ get; set; }
	private Dictionary<int, m_rookie_bonus> bonusData;

	//初期化
	private void Awake()
	{
		// ボタン位置：参照用
		TitleDesignationObject = gameObject;

		selectSeries = -1;
		illustAtlas = new List<UIAtlas>();
		illustLoading = false;
	}
	// 初めのフレームが更新される前に一度呼び出し
	private void Start()
	{

	}

	public override GameObject	Initialize()
	{
		return (gameObject);
	}
	// Updateは１フレームごとに呼ばれます
	private void Update()
	{
		// Illustrations are applied only once the loader's load has ended (a failed download leaves them without atlas).
		if (illustLoading && RookieIllustLoader.IsLoadEnd ()) {
			// Clearing the flag first makes setTitle run only once per request.
			illustLoading = false;
			setTitle();
		}
	}
	// 全部の処理が実行された後に呼び出し
	private void LateUpdate()
	{

	}

	private void settingTitle()
	{
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		seriesSet.SetActive(false);

		GameObject api_go = new GameObject("rookiebonus_fetch_apiobj"); 
		RookieBonus_fetch api = api_go.AddComponent<RookieBonus_fetch>();
		// The panel stays hidden here; finishGetBonusData is what shows it again.
		api.startCheck(this);
	}

	public void finishGetBonusData(Dictionary<int, m_rookie_bonus> bonus)
	{
		// 素材交換窓を開けるか
		MainMenuScript.setUI(MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);

		// テキスト更新
		MainMenuScript.updateMaterialWindow ( MenuCommon.ActivityTextDataDict[72] );

		bonusData = bonus;
		seriesSet.SetActive(true);
		seriesSet.transform.localPosition = Vector3.zero;

		// キャライラスト
		for(int icnt = 0; icnt < 5; ++icnt)
		{
			// All five slots are hidden first, so stale illustrations are not shown before the
			// series is applied.
			illust[icnt].gameObject.SetActive(false);
		}

		// On the first call selectSeries is -1 and series 0 is chosen; later the previous series
		// is passed, and because it equals selectSeries, setReadyTitle only redraws it without
		// animation.
		if(selectSeries == -1) {
			setReadyTitle(0);
		} else {
			setReadyTitle(selectSeries);
		}

		MenuCommon.SetMenuTutorial(TutorialCommon.eMenuTuto.rookie);

		// m_rookie_bonusのデータを取得し直したあとに、確認窓を開いていたら再表示する
		if (MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().RookieBonusConfirmWindow.IsDisplayInfo)
		{
			// メニューを封印する
			MainMenuScript.dispMenuInputMaskAlpha();
			// 少しディレイをかけて呼ぶ
			Invoke("Reopen", 0.5f);	// ※0.5f指定でちらつかないように位置調整済み
		}
	}

	// シリーズボタンを押した
	public void setReadyTitle(int number)
	{
		// A new series is taken only when it differs from the current one and the loader is idle;
		// otherwise the current series is redrawn in place, with no animation or loading.
		if(selectSeries != number && !RookieIllustLoader.mIsLoading)
		{
			selectSeries = number;

			List<int> new_id = new List<int>();
			List<int> gid = DisplayCid[number];
			foreach (int cid in gid) {
				// Non-positive entries mark blank slots, as in series 0, and are skipped.
				if (cid > 0) {
					new_id.Add(m_unit_character.getGidFromCid(cid));
				}
			}

			// Cached ids are not reloaded; if all are cached, Update relies on the loader's end
			// flag still being set from the previous load.
			illustLoader.LoadSub(new_id);
			illustLoading = true;
		} else {
			setTitle(false);
		}
	}
	private void setTitle(bool animation = true)
	{
		title.text = SeriesTitleName[selectSeries];

		// Only illustrations that are shown are counted, so blank slots add no delay.
		int aniMotChkNum = 0;

		// キャライラスト
		for (int icnt = 0; icnt < 5; ++icnt) {
			// For series 0 with ids {0, 178, 209, 183, 0}: slots 0 and 4 are hidden, and slots 1
			// to 3 wait 0, 5 and 10 frames; slot 1 starts at (-125, 55) and slides to (-175, 55)
			// over 0.2 seconds.
			if (DisplayCid[selectSeries][icnt] > 0) {
				int gid = m_unit_character.getGidFromCid(DisplayCid[selectSeries][icnt]);

				// A gid whose atlas did not load gets a null atlas here.
				illust[icnt].atlas = RookieIllustLoader.GetAtlas(gid);
				// The gid is padded to three digits, so gid 42 gives Illust_Job_042.
				illust[icnt].spriteName = "Illust_Job_" + string.Format("{0:D3}", gid);

				illust[icnt].gameObject.SetActive(true);

				Vector3 dstPos = IllustBasePosition[selectSeries][icnt];

				if(animation) {
					illust[icnt].transform.localPosition 	= new Vector3(dstPos.x + AnimationWidth, dstPos.y, dstPos.z);
					illust[icnt].GetComponent<IllustAnimation>().startAnimation(new Vector3(dstPos.x + AnimationWidth, dstPos.y, dstPos.z), dstPos, AnimationTime, AnimationInterval * aniMotChkNum);
				} else {
					// Without animation the sprite is placed directly in its slot, and its
					// IllustAnimation is not restarted.
					illust[icnt].transform.localPosition 	= dstPos;
				}
				aniMotChkNum++;
			}
			else {
				illust[icnt].gameObject.SetActive(false);
			}
		}

		// ボタン処理
		for (int icnt = 0; icnt < 14; ++icnt) {
			// One button per series title, 14 in all; only the selected one shows its SelectFrame
			// child.
			if (icnt == selectSeries) {
				button[icnt].transform.Find("SelectFrame").gameObject.SetActive(true);
			} else {
				button[icnt].transform.Find("SelectFrame").gameObject.SetActive(false);
			}
		}
	}
	// 選択ボタン
	private void selectOk()
	{
		// Bonus data is keyed one above the series index, so series 0 reads key 1. A missing key
		// throws KeyNotFoundException, and bonusData must already be set by finishGetBonusData.
		SoundDrv.PlaySe("se1001");

		// 特別保証の確認窓を開く
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().RookieBonusConfirmWindow.dispWindow
			(SeriesTitleName[selectSeries],
			 MasterData.UnitCharacterData[bonusData[selectSeries + 1].MemoriaId],
			 bonusData[selectSeries + 1].PremiumSkillId,
			 MasterData.UnitWeaponData[bonusData[selectSeries + 1].Weapon]
			);
	}

	/// <summary>
	/// Runs 0.5 seconds after finishGetBonusData when the confirmation window was open: it lifts
	/// the input mask set there and reopens the window.
	/// </summary>
	private void Reopen()
	{
		// メニュー解封
		MainMenuScript.closeMenuInputMaskAlpha();

		// 再度開く
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().RookieBonusConfirmWindow.reopen();
	}

}

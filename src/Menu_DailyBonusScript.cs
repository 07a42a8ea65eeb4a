/*
 * Runs the login bonus screen as a state machine on nowPhase, driven by Update, tween-finish
 * callbacks and window-close callbacks. Static properties, filled elsewhere before the screen
 * runs, hold the regular bonus, the friend EP and endless EP figures, and parallel lists for each
 * special bonus, indexed by specialBonusIndex. In the regular flow, prize cells are laid out, the
 * current day's check mark plays after a frame delay and the overlay opens; confirming slides the
 * panel out. The EP window and then the endless EP window open unless their no-friend flags skip
 * them. Each special bonus then loads its background, slides in, repeats the check and overlay
 * steps and slides out, and after the last one EndBonus returns control to the main menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_DailyBonusScript : BodyMenuBase
{
	/// <summary>
	/// Update acts only in DefaultCheck, SpecialBGLoad and SpecialCheck. pushWindowOK acts only in
	/// the Wait and EP bonus phases. finishWindowOutAnimation branches on the Out and End phases.
	/// </summary>
	private enum LoginBonusPhase : int
	{
		DefaultCheck = 0,
		DefaultCheckWait,
		DefaultOut,
		GetEPBonus,
		GetEPBonusEnd,
		GetEndlessEPBonus,
		GetEndlessEPBonusEnd,
		SpecialBGLoad,
		SpecialIn,
		SpecialCheck,
		SpecialCheckWait,
		SpecialOut,
	};

	/// <summary>
	/// One prize cell's data; amount is displayed only for types that fall into the default icon
	/// branch.
	/// </summary>
	public class PrizeData
	{
		public Define.eItemType type;
		public int id;
		public int amount;
	};

	public LoginBonusOverlayWindow overlayWindow;
	public EpBonusOverlayWindow epBonusWindow;
	public GameObject itemTemplate;
	public UIAnchor mainAnchor;
	public GameObject itemList;
	public UIAtlas itemDefaultAtlas;
	public UILabel totalDay;
	public UISprite cardBG;
	public List<GameObject> specialRemoveItems;
	public EpBonusOverlayWindow epBonusEndlessWindow;
	public UILabel restRookieDay;

	private LoginBonusPhase nowPhase;
	/// <summary>
	/// While non-null, this temporary tween target's x position drives mainAnchor.relativeOffset
	/// each frame, and all phase logic and Escape handling in Update are paused.
	/// </summary>
	private GameObject animObject;
	/// <summary>
	/// Counts frames, not seconds, in the DefaultCheck and SpecialCheck phases.
	/// </summary>
	private int waitCount;
	/// <summary>
	/// The check mark on the cell at the login count. It stays null if no cell has that index, in
	/// which case no check animation plays.
	/// </summary>
	private GameObject checkAnimObject;
	/// <summary>
	/// A shared index into every *_Special list; it is reset only by dispDailyBonus.
	/// </summary>
	private int specialBonusIndex;

	private static GameObject menuDailyBonusScriptObject = null;
	/// <summary>
	/// 15 slots in three rows of five spaced 100 apart, in snake order: left to right, right to
	/// left, then left to right, so consecutive cells are always neighbours.
	/// </summary>
	private static List<Vector3> itemPositionList_Full = new List<Vector3>()
	{
		new Vector3(-200f, 35f, 0f),
		new Vector3(-100f, 35f, 0f),
		new Vector3(0f, 35f, 0f),
		new Vector3(100f, 35f, 0f),
		new Vector3(200f, 35f, 0f),
		new Vector3(200f, -100f, 0f),
		new Vector3(100f, -100f, 0f),
		new Vector3(0f, -100f, 0f),
		new Vector3(-100f, -100f, 0f),
		new Vector3(-200f, -100f, 0f),
		new Vector3(-200f, -235f, 0f),
		new Vector3(-100f, -235f, 0f),
		new Vector3(0f, -235f, 0f),
		new Vector3(100f, -235f, 0f),
		new Vector3(200f, -235f, 0f),
	};
	/// <summary>
	/// The lower two rows of the full grid, in the same snake order; used for special bonuses with
	/// 6 to 10 prizes.
	/// </summary>
	private static List<Vector3> itemPositionList_Half = new List<Vector3>()
	{
		new Vector3(-200f, -100f, 0f),
		new Vector3(-100f, -100f, 0f),
		new Vector3(0f, -100f, 0f),
		new Vector3(100f, -100f, 0f),
		new Vector3(200f, -100f, 0f),
		new Vector3(200f, -235f, 0f),
		new Vector3(100f, -235f, 0f),
		new Vector3(0f, -235f, 0f),
		new Vector3(-100f, -235f, 0f),
		new Vector3(-200f, -235f, 0f),
	};
	/// <summary>
	/// 15 snake-ordered slots in tighter rows (y -50, -145, -240), used for every rookie special
	/// bonus whatever its prize count.
	/// </summary>
	private static List<Vector3> itemPositionList_Rookie = new List<Vector3>()
	{
		new Vector3(-200f, -50f, 0f),
		new Vector3(-100f, -50f, 0f),
		new Vector3(0f, -50f, 0f),
		new Vector3(100f, -50f, 0f),
		new Vector3(200f, -50f, 0f),
		new Vector3(200f, -145f, 0f),
		new Vector3(100f, -145f, 0f),
		new Vector3(0f, -145f, 0f),
		new Vector3(-100f, -145f, 0f),
		new Vector3(-200f, -145f, 0f),
		new Vector3(-200f, -240f, 0f),
		new Vector3(-100f, -240f, 0f),
		new Vector3(0f, -240f, 0f),
		new Vector3(100f, -240f, 0f),
		new Vector3(200f, -240f, 0f),
	};
	/// <summary>
	/// Row centre and spacing for special bonuses with fewer than 6 prizes.
	/// </summary>
	private static Vector3 itemPosition_Center = new Vector3(0f, -165f, 0f);
	private static float itemSetWidth = 100f;
	/// <summary>
	/// Per cell index, picks which one of Direction_0/1/2 stays visible: 0 along the first and
	/// third rows, 1 along the reversed second row, 2 at the two row ends where the snake turns,
	/// and -1 hides all three. It has 15 entries, matching the 15-slot grids.
	/// </summary>
	private static List<int> defaultItemArrow = new List<int>()		// item要素数分の配列作成
	{
		0, 0, 0, 0, 2,
		1, 1, 1, 1, 2,
		0, 0, 0, 0, -1,
	};

	public static GameObject MenuDailyBonusScriptObject
	{
		get { return menuDailyBonusScriptObject; }
	}

	public static Define.eItemType BonusType { get; set; }
	public static int BonusID { get; set; }
	public static int BonusAmount { get; set; }
	public static int LoginCount { get; set; }
	public static List<PrizeData> PrizeDataSet { get; set; }

	/// <summary>
	/// All *_Special lists are parallel: entry k of each describes the k-th special bonus.
	/// BonusType_Special.Count decides how many are shown.
	/// </summary>
	public static List<Define.eItemType> BonusType_Special { get; set; }
	public static List<int> BonusID_Special { get; set; }
	public static List<int> BonusAmount_Special { get; set; }
	public static List<int> LoginCount_Special { get; set; }
	public static List<List<PrizeData>> PrizeDataSet_Special { get; set; }
	public static List<int> CardID_Special { get; set; }
	public static List<bool> IsRookie_Special { get; set; }
	public static List<int> RookieDay_Special { get; set; }

	/// <summary>
	/// LoginNum fills the total-day label. The remaining values feed the EP windows, and the two
	/// IsNoFriend flags decide whether those windows are skipped.
	/// </summary>
	public static int LoginNum { get; set; }
	public static int FriendNum { get; set; }
	public static int TakeNum { get; set; }
	public static int GetEpNum { get; set; }
	public static bool IsNoFriend { get; set; }
	public static int BaseTakeEp { get; set; }
	public static int FriendNumEndless { get; set; }
	public static int TakeNumEndless { get; set; }
	public static int GetEpNumEndless { get; set; }
	public static bool IsNoFriendEndless { get; set; }
	public static int BaseTakeEpEndless { get; set; }



	// Use this for initialization
	void Awake()
	{
		// Publishes this object through MenuDailyBonusScriptObject; if several instances wake, the
		// last one wins.
		menuDailyBonusScriptObject = this.gameObject;
	}

	void Start()
	{
		this.overlayWindow.Initialize();
	}

	public override GameObject Initialize()
	{
		return gameObject;
	}

	// Update is called once per frame
	void Update()
	{
		if (this.animObject != null)
		{
			// Copies the tween's x into the anchor offset, so the whole panel slides with the 0.15
			// s tween.
			this.mainAnchor.relativeOffset = new Vector2(this.animObject.transform.localPosition.x, 0f);
		}
		else
		{
			switch(this.nowPhase)
			{
			case LoginBonusPhase.DefaultCheck:
				this.waitCount++;
				// Frame 30 plays today's check mark, and after frame 150 the overlay opens. Moving
				// to DefaultCheckWait stops this block from running again.
				if (this.waitCount == 30)
				{
					if (this.checkAnimObject != null)
					{
						this.checkAnimObject.SetActive(true);
						this.checkAnimObject.GetComponent<Animation>().Play();
					}
				}
				else if (this.waitCount > 150)
				{
					this.overlayWindow.Initialize(
						BonusType,
						BonusID,
						BonusAmount,
						LoginCount,
						PrizeDataSet,
						false
					);
					this.overlayWindow.scaleOpen();
					this.nowPhase = LoginBonusPhase.DefaultCheckWait;
				}
				break;

			case LoginBonusPhase.SpecialBGLoad:
				// Polls each frame until the background requested in checkSpecialBonus has loaded.
				// dispSpecialBonus then leaves this phase, so the poll stops.
				UIAtlas atlas = LoginBonusBgLoader.GetAtlas();
				if (atlas != null)
				{
					dispSpecialBonus();
				}
				break;

			case LoginBonusPhase.SpecialCheck:
				this.waitCount++;
				if (this.waitCount == 30)
				{
					if (this.checkAnimObject != null)
					{
						this.checkAnimObject.SetActive(true);
						this.checkAnimObject.GetComponent<Animation>().Play();
					}
				}
				else if (this.waitCount > 150)
				{
					// Same 30/150-frame timing as the regular check, using entry specialBonusIndex
					// of each special list and passing true as the last argument.
					this.overlayWindow.Initialize(
						BonusType_Special[this.specialBonusIndex],
						BonusID_Special[this.specialBonusIndex],
						BonusAmount_Special[this.specialBonusIndex],
						LoginCount_Special[this.specialBonusIndex],
						PrizeDataSet_Special[this.specialBonusIndex],
						true
					);
					this.overlayWindow.scaleOpen();
					this.nowPhase = LoginBonusPhase.SpecialCheckWait;
				}
				break;
			}

			// Escape acts as the OK button in any phase; pushWindowOK does nothing in phases where
			// no window is waiting.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				pushWindowOK();
			}
		}
	}

	private void dispDailyBonus()
	{
		this.nowPhase = LoginBonusPhase.DefaultCheck;
		this.checkAnimObject = null;
		this.specialBonusIndex = 0;
		this.waitCount = 0;

		clearItem();
		this.totalDay.text = Menu_DailyBonusScript.LoginNum.ToString();
		this.restRookieDay.gameObject.SetActive(false);

		// Builds prizeCount + 1 cells; the extra one repeats prize 0 dimmed. For example, 7 prizes
		// give 8 cells, and cell 8 is labelled "1" at alpha 0.5. Cell i uses
		// itemPositionList_Full[i] and defaultItemArrow[i], so the lists hold room for at most 14
		// prizes.
		int prizeCount = PrizeDataSet.Count;
		for(int i = 0; i < prizeCount + 1; i++)
		{
			int index = i;
			bool bEmpty = false;
			if (i == prizeCount)
			{
				index = 0;
				bEmpty = true;
			}

			PrizeData data = Menu_DailyBonusScript.PrizeDataSet[index];

			GameObject item = UnityEngine.Object.Instantiate(this.itemTemplate) as GameObject;
			item.name = "item" + i;
			item.transform.parent = this.itemList.transform;
			item.transform.localPosition = itemPositionList_Full[ i ];
			item.transform.localScale = Vector3.one;

			UILabel totalNumLabel = item.transform.Find("TextFont_TotalNum").GetComponent<UILabel>();
			totalNumLabel.text = (index + 1).ToString();

			UISprite iconSprite = item.transform.Find("ItemIcon").GetComponent<UISprite>();
			UILabel itemNumLabel = item.transform.Find("TextFont_ItemlNum").GetComponent<UILabel>();
			// Plates take their icon from the chara atlas and weapon/ability/material/stock from
			// the item atlas, both without a count. Every other type uses itemDefaultAtlas and
			// shows its amount.
			switch(data.type)
			{
			case Define.eItemType.plate:
				iconSprite.atlas = AssetLoader.GetCharaAtlas();
				iconSprite.spriteName =MenuCommon.GetIconSprName((int)data.type, data.id);
				itemNumLabel.gameObject.SetActive(false);
				break;
			case Define.eItemType.weapon:
			case Define.eItemType.ability:
			case Define.eItemType.material:
			case Define.eItemType.stock:
				iconSprite.atlas = AssetLoader.GetItemAtlas();
				iconSprite.spriteName = MenuCommon.GetIconSprName((int)data.type, data.id);
				itemNumLabel.gameObject.SetActive(false);
				break;
			default:
				iconSprite.atlas = this.itemDefaultAtlas;
				iconSprite.spriteName = MenuCommon.GetIconSprName((int)data.type, data.id);
				itemNumLabel.text = data.amount.ToString();
				break;
			}

			UISprite arrowSprite0 = item.transform.Find("Direction_0").GetComponent<UISprite>();
			UISprite arrowSprite1 = item.transform.Find("Direction_1").GetComponent<UISprite>();
			UISprite arrowSprite2 = item.transform.Find("Direction_2").GetComponent<UISprite>();
			int arrowType = defaultItemArrow[i];
			switch(arrowType)
			{
			case 0:
				arrowSprite1.gameObject.SetActive(false);
				arrowSprite2.gameObject.SetActive(false);
				break;
			case 1:
				arrowSprite0.gameObject.SetActive(false);
				arrowSprite2.gameObject.SetActive(false);
				break;
			case 2:
				arrowSprite0.gameObject.SetActive(false);
				arrowSprite1.gameObject.SetActive(false);
				break;
			default:
				arrowSprite0.gameObject.SetActive(false);
				arrowSprite1.gameObject.SetActive(false);
				arrowSprite2.gameObject.SetActive(false);
				break;
			}

			UISprite checkSprite = item.transform.Find("Check/CheckMark").GetComponent<UISprite>();
			string arrowSprName;
			// Cells before LoginCount get the Direction_1 arrow sprite and a visible check; the
			// rest get Direction_0 and no check. With LoginCount 3, cells 0 to 2 are checked.
			if (i < LoginCount)
			{
				arrowSprName = "Menu_Longbo_Direction_1";
				arrowSprite0.spriteName = arrowSprName;
				arrowSprite1.spriteName = arrowSprName;
				arrowSprite2.spriteName = arrowSprName;
				checkSprite.gameObject.SetActive(true);
			}
			else
			{
				arrowSprName = "Menu_Longbo_Direction_0";
				arrowSprite0.spriteName = arrowSprName;
				arrowSprite1.spriteName = arrowSprName;
				arrowSprite2.spriteName = arrowSprName;
				checkSprite.gameObject.SetActive(false);
			}

			// The cell at LoginCount (cell 3 in the example above) keeps its FrameCursor, and its
			// hidden check mark is the one shown and animated at frame 30. Every other cell loses
			// its cursor.
			if (i == LoginCount)
			{
				this.checkAnimObject = item.transform.Find("Check/CheckMark").gameObject;
			}
			else
			{
				item.transform.Find("FrameCursor").gameObject.SetActive(false);
			}

			if (bEmpty)
			{
				iconSprite.alpha = 0.5f;
				totalNumLabel.alpha = 0.5f;
				itemNumLabel.alpha = 0.5f;
			}
			item.SetActive(true);
		}
	}

	///<summary>
	///位置あわせ
	///</summary>
	private void positionInitialize()
	{
		// Uses the same offset that windowSlideIn starts from.
		this.mainAnchor.relativeOffset = new Vector2(1.5f, 0f);
	}


	private void clearItem()
	{
		int childCount = this.itemList.transform.childCount;
		// Walks backwards so each GetChild index stays valid while children are destroyed.
		for(int i = childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(this.itemList.transform.GetChild(i).gameObject);
		}
	}

	private void windowSlideIn()
	{
		// Drops any running slide so only one tween drives the anchor.
		if (this.animObject != null)
		{
			UnityEngine.Object.Destroy(this.animObject);
			this.animObject = null;
		}

		this.animObject = new GameObject("anim_object");
		this.animObject.transform.localPosition = new Vector3(1.5f, 0f, 0f);
		this.animObject.transform.localScale = Vector3.one;

		// Tweens x from 1.5 to 0 over 0.15 s with ease-out; when it ends, NGUI calls
		// finishWindowInAnimation on this object.
		TweenPosition tween = TweenPosition.Begin(this.animObject, 0.15f, new Vector3(0f, 0f, 0f));
		tween.method = UITweener.Method.EaseOut;
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "finishWindowInAnimation";
	}

	private void finishWindowInAnimation()
	{
		// Snaps the offset to its final value and drops the tween object, so Update resumes phase
		// logic on the next frame.
		this.mainAnchor.relativeOffset = Vector2.zero;

		UnityEngine.Object.Destroy(this.animObject);
		this.animObject = null;

		this.mainAnchor.gameObject.SetActive(true);

		// Only a special bonus slide-in starts a new check sequence, with the frame counter reset.
		if (this.nowPhase == LoginBonusPhase.SpecialIn)
		{
			this.nowPhase = LoginBonusPhase.SpecialCheck;
			this.waitCount = 0;
		}
	}

	private void pushWindowOK()
	{
		// Each branch advances nowPhase before closing its window, so a repeated OK press or
		// Escape no longer matches. The two EP branches use the window's close callback instead of
		// a slide to reach finishWindowOutAnimation.
		if (this.nowPhase == LoginBonusPhase.DefaultCheckWait)
		{
			SoundDrv.PlaySe("se1001");
			
			this.nowPhase = LoginBonusPhase.DefaultOut;
			
			this.overlayWindow.scaleClose();
			windowSlideOut();
		}
		else if (this.nowPhase == LoginBonusPhase.GetEPBonus)
		{
			SoundDrv.PlaySe("se1001");
			
			this.nowPhase = LoginBonusPhase.GetEPBonusEnd;
			
			this.epBonusWindow.closeEventObject = this.gameObject;
			this.epBonusWindow.closeEventMethod = "finishWindowOutAnimation";
			this.epBonusWindow.scaleClose();
		}
		else if (this.nowPhase == LoginBonusPhase.GetEndlessEPBonus)
		{
			SoundDrv.PlaySe("se1001");

			this.nowPhase = LoginBonusPhase.GetEndlessEPBonusEnd;

			this.epBonusEndlessWindow.closeEventObject = this.gameObject;
			this.epBonusEndlessWindow.closeEventMethod = "finishWindowOutAnimation";
			this.epBonusEndlessWindow.scaleClose();
		}
		else if (this.nowPhase == LoginBonusPhase.SpecialCheckWait)
		{
			SoundDrv.PlaySe("se1001");

			this.nowPhase = LoginBonusPhase.SpecialOut;

			this.overlayWindow.scaleClose();
			windowSlideOut();
		}
	}


	private void windowSlideOut()
	{
		if (this.animObject != null)
		{
			UnityEngine.Object.Destroy(this.animObject);
			this.animObject = null;
		}

		this.animObject = new GameObject("anim_object");
		this.animObject.transform.localPosition = Vector3.zero;
		this.animObject.transform.localScale = Vector3.one;

		// The mirror of windowSlideIn: 0 to -1.5 over 0.15 s, then finishWindowOutAnimation.
		TweenPosition tween = TweenPosition.Begin(this.animObject, 0.15f, new Vector3(-1.5f, 0f, 0f));
		tween.method = UITweener.Method.EaseOut;
		tween.eventReceiver = this.gameObject;
		tween.callWhenFinished = "finishWindowOutAnimation";
	}

	private void finishWindowOutAnimation()
	{
		// Forces the off-screen offset even when arriving from an EP window close, where no tween
		// ran.
		this.mainAnchor.relativeOffset = new Vector2(-1.5f, 0f);

		if (this.animObject != null)
		{
			UnityEngine.Object.Destroy(this.animObject);
			this.animObject = null;
		}
		
		this.mainAnchor.gameObject.SetActive(false);

		// After the regular bonus, the EP window opens unless IsNoFriend is set; then the endless
		// EP window opens unless IsNoFriendEndless is set; then the special bonuses follow. For
		// example, IsNoFriend true and IsNoFriendEndless false go straight to the endless window.
		if (this.nowPhase == LoginBonusPhase.DefaultOut)
		{
			if (Menu_DailyBonusScript.IsNoFriend)
			{
				if (Menu_DailyBonusScript.IsNoFriendEndless)
				{
					checkSpecialBonus();
				}
				else
				{
					this.nowPhase = LoginBonusPhase.GetEndlessEPBonus;
					this.epBonusEndlessWindow.Initialize(
						Menu_DailyBonusScript.FriendNumEndless,
						Menu_DailyBonusScript.TakeNumEndless,
						Menu_DailyBonusScript.BaseTakeEpEndless,
						Menu_DailyBonusScript.GetEpNumEndless
					);
					this.epBonusEndlessWindow.scaleOpen();
				}
			}
			else
			{
				this.nowPhase = LoginBonusPhase.GetEPBonus;
				this.epBonusWindow.Initialize(
					Menu_DailyBonusScript.FriendNum,
					Menu_DailyBonusScript.TakeNum,
					Menu_DailyBonusScript.BaseTakeEp,
					Menu_DailyBonusScript.GetEpNum
				);
				this.epBonusWindow.scaleOpen();
			}
		}
		else if (this.nowPhase == LoginBonusPhase.GetEPBonusEnd)
		{
			if (Menu_DailyBonusScript.IsNoFriendEndless)
			{
				checkSpecialBonus();
			}
			else
			{
				this.nowPhase = LoginBonusPhase.GetEndlessEPBonus;
				this.epBonusEndlessWindow.Initialize(
					Menu_DailyBonusScript.FriendNumEndless,
					Menu_DailyBonusScript.TakeNumEndless,
					Menu_DailyBonusScript.BaseTakeEpEndless,
					Menu_DailyBonusScript.GetEpNumEndless
				);
				this.epBonusEndlessWindow.scaleOpen();
			}
		}
		else if (this.nowPhase == LoginBonusPhase.GetEndlessEPBonusEnd)
		{
			checkSpecialBonus();
		}
		else if (this.nowPhase == LoginBonusPhase.SpecialOut)
		{
			// Moves on to the next special bonus before checking whether any remain.
			this.specialBonusIndex++;
			checkSpecialBonus();
		}
	}

	private void checkSpecialBonus()
	{
		// With zero special bonuses, or once the index passes the last one, the screen ends here.
		if (this.specialBonusIndex >= Menu_DailyBonusScript.BonusType_Special.Count)
		{
			EndBonus();
		}
		else
		{
			this.nowPhase = LoginBonusPhase.SpecialBGLoad;

			// Starts the asynchronous background load; Update polls for the atlas in
			// SpecialBGLoad.
			LoginBonusBgLoader.BgLoad(Menu_DailyBonusScript.CardID_Special[specialBonusIndex]);
		}
	}

	private void dispSpecialBonus()
	{
		this.nowPhase = LoginBonusPhase.SpecialIn;
		this.checkAnimObject = null;
		this.waitCount = 0;

		clearItem();
		// These objects are hidden for special bonuses and nothing here shows them again.
		foreach(GameObject obj in this.specialRemoveItems)
		{
			obj.SetActive(false);
		}

		if (Menu_DailyBonusScript.IsRookie_Special[this.specialBonusIndex])
		{
			this.restRookieDay.gameObject.SetActive(true);
			this.restRookieDay.text = Menu_DailyBonusScript.RookieDay_Special[this.specialBonusIndex].ToString();
		}
		else
		{
			this.restRookieDay.gameObject.SetActive(false);
		}

		this.cardBG.atlas = LoginBonusBgLoader.GetAtlas();
		// Builds the sprite name from the card id padded to three digits; card 7 gives
		// "DailyBonusBG_007".
		this.cardBG.spriteName = string.Format("DailyBonusBG_{0:D3}", Menu_DailyBonusScript.CardID_Special[this.specialBonusIndex]);

		int prizeCount = Menu_DailyBonusScript.PrizeDataSet_Special[this.specialBonusIndex].Count;
		for (int i = 0; i < prizeCount; i++)
		{
			PrizeData data = Menu_DailyBonusScript.PrizeDataSet_Special[specialBonusIndex][i];

			GameObject item = UnityEngine.Object.Instantiate(this.itemTemplate) as GameObject;
			item.name = "item" + i;
			item.transform.parent = this.itemList.transform;
			item.transform.localScale = Vector3.one;

			// A rookie bonus uses the rookie grid. Otherwise 11 or more prizes use the full grid,
			// 6 to 10 use the half grid, and fewer are centred on one row. For 3 prizes, the start
			// x is 0 - 2 * 50 = -100, giving x = -100, 0, 100 at y -165. The grids hold 15, 15 and
			// 10 slots.
			if (Menu_DailyBonusScript.IsRookie_Special[specialBonusIndex])
			{
				item.transform.localPosition = itemPositionList_Rookie[ i ];
			}
			else if (prizeCount >= 11)
			{
				item.transform.localPosition = itemPositionList_Full[ i ];
			}
			else if (prizeCount >= 6)
			{
				item.transform.localPosition = itemPositionList_Half[ i ];
			}
			else
			{
				Vector3 pos = new Vector3(
					itemPosition_Center.x - (prizeCount - 1) * (itemSetWidth / 2f),
					itemPosition_Center.y,
					itemPosition_Center.z
				);
				item.transform.localPosition = new Vector3(
					pos.x + itemSetWidth * i,
					pos.y,
					pos.z
				);
			}

			UILabel totalNumLabel = item.transform.Find("TextFont_TotalNum").GetComponent<UILabel>();
			totalNumLabel.text = (i + 1).ToString();

			UISprite iconSprite = item.transform.Find("ItemIcon").GetComponent<UISprite>();
			UILabel itemNumLabel = item.transform.Find("TextFont_ItemlNum").GetComponent<UILabel>();
			switch (data.type)
			{
			case Define.eItemType.plate:
				iconSprite.atlas = AssetLoader.GetCharaAtlas();
				iconSprite.spriteName = MenuCommon.GetIconSprName((int)data.type, data.id);
				itemNumLabel.gameObject.SetActive(false);
				break;
			case Define.eItemType.weapon:
			case Define.eItemType.ability:
			case Define.eItemType.material:
			case Define.eItemType.stock:
				iconSprite.atlas = AssetLoader.GetItemAtlas();
				iconSprite.spriteName = MenuCommon.GetIconSprName((int)data.type, data.id);
				itemNumLabel.gameObject.SetActive(false);
				break;
			default:
				iconSprite.atlas = this.itemDefaultAtlas;
				iconSprite.spriteName = MenuCommon.GetIconSprName((int)data.type, data.id);
				itemNumLabel.text = data.amount.ToString();
				break;
			}

			UISprite arrowSprite0 = item.transform.Find("Direction_0").GetComponent<UISprite>();
			UISprite arrowSprite1 = item.transform.Find("Direction_1").GetComponent<UISprite>();
			UISprite arrowSprite2 = item.transform.Find("Direction_2").GetComponent<UISprite>();
            // Arrows follow the snake table, but the last prize is forced to -1 so no arrow points
            // past the end. Unlike the regular screen, no extra dimmed cell is added.
            int arrowType = defaultItemArrow[i];
			if(i == prizeCount - 1)
			{
				arrowType = -1;
			}
			switch (arrowType)
			{
			case 0:
				arrowSprite1.gameObject.SetActive(false);
				arrowSprite2.gameObject.SetActive(false);
				break;
			case 1:
				arrowSprite0.gameObject.SetActive(false);
				arrowSprite2.gameObject.SetActive(false);
				break;
			case 2:
				arrowSprite0.gameObject.SetActive(false);
				arrowSprite1.gameObject.SetActive(false);
				break;
			default:
				arrowSprite0.gameObject.SetActive(false);
				arrowSprite1.gameObject.SetActive(false);
				arrowSprite2.gameObject.SetActive(false);
				break;
			}

			UISprite checkSprite = item.transform.Find("Check/CheckMark").GetComponent<UISprite>();
			string arrowSprName;
			if (i < Menu_DailyBonusScript.LoginCount_Special[specialBonusIndex])
			{
				arrowSprName = "Menu_Longbo_Direction_1";
				arrowSprite0.spriteName = arrowSprName;
				arrowSprite1.spriteName = arrowSprName;
				arrowSprite2.spriteName = arrowSprName;
				checkSprite.gameObject.SetActive(true);
			}
			else
			{
				arrowSprName = "Menu_Longbo_Direction_0";
				arrowSprite0.spriteName = arrowSprName;
				arrowSprite1.spriteName = arrowSprName;
				arrowSprite2.spriteName = arrowSprName;
				checkSprite.gameObject.SetActive(false);
			}

			// The same check and cursor rules as the regular screen, using this special bonus's
			// login count.
			if (i == Menu_DailyBonusScript.LoginCount_Special[specialBonusIndex])
			{
				this.checkAnimObject = item.transform.Find("Check/CheckMark").gameObject;
			}
			else
			{
				item.transform.Find("FrameCursor").gameObject.SetActive(false);
			}

			item.SetActive(true);
		}

		
		// The slide-in's finish callback moves SpecialIn to SpecialCheck.
		windowSlideIn();
	}

	private void EndBonus()
	{
		// Clears the daily-bonus display flag before handing control back through
		// MainMenuScript.menuPriorityDispMode.
		MenuCommon.DispDailyBonus = false;
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().menuPriorityDispMode();
	}

	public static string getLoginBonusItemMessage(Define.eItemType type, int id, int amount)
	{
		// Passes the type to Utility.GetItemNameTypeC as an int.
		return Utility.GetItemNameTypeC((int)type, id, amount);
	}
}

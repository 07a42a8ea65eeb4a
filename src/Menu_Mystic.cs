/*
 * Builds the mystic additional tree from master data once in Awake, then lays it out and draws it
 * on demand as a grid of item objects joined by branch lines, each with an animated twin lit by
 * learned state. A separate create menu shows the weapon list, enabled only when a non-favorite
 * rosetta item is owned. After a creation, finishCreateMystic switches to this menu with the
 * waitAnim callback, which starts the mysticEffectWait coroutine. That coroutine arms the flags
 * that Update polls until the break animation ends. Then Update shows a follow-up dialog and the
 * create menu. Static properties carry the selected weapon, additional, materials and option
 * between menus and callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Menu_Mystic : BodyMenuBase
{
    //枝ツリー
    private List<Additional> treeRoot;
    /// <summary>
    /// Every node, keyed by its master data key; item, line and frame building all walk this
    /// dictionary.
    /// </summary>
    private Dictionary<int, Additional> additionalDict;
    //表示範囲サイズ
    public Vector3 additionalInitPosition;
    public Vector2 itemOffset;
    //枝オブジェクトテンプレート
    public GameObject itemTemplate;

    /// <summary>
    /// The frame drawn around the laid-out tree; dispAdditionalTree resizes it and mapSideSpace
    /// adds its margin on each side.
    /// </summary>
    public UISprite baseWindow;
    public Vector2 mapSideSpace;

    //プレハブ
    public GameObject treeParent;
	/// <summary>
	/// Holds the draggable panel; Start hooks its horizontal scroll bar, and dispAdditionalTree
	/// resets its clipping after sizing the frame.
	/// </summary>
	public MysticDraggableSetting dragSetting;

    /// <summary>
    /// Static line templates, scaled so the line length goes in scale x and the thickness in scale
    /// y.
    /// </summary>
    public GameObject branchBaseTemplate;
    public GameObject branchHorizonTemplate;
    public GameObject branchVerticalTemplate;

    /// <summary>
    /// Animated twins of the line templates, copied onto the same transforms and switched on only
    /// for learned paths.
    /// </summary>
    public GameObject branchAnimBaseTemplate;
    public GameObject branchAnimHorizonTemplate;
    public GameObject branchAnimVerticalTemplate;

    public GameObject createMenu;
    /// <summary>
    /// Each entry must have an "Arms" child with a UISprite and a "Particle_WeaponEffect" child
    /// with a ParticleSystem; dispCreateMenu looks both up by name.
    /// </summary>
    public List<GameObject> weaponObjectList;
    public Color createDisableColor;
    public GameObject centerRosetta;

    public GameObject noRosetta;

    public static int MysticMenuBGNo = 82;

    /// <summary>
    /// Set in Awake so finishCreateMystic can hand this menu's object to changeBodyMenu.
    /// </summary>
    public static GameObject MenuMysticScriptObject { get; set; }
    /// <summary>
    /// Must be set before dispAdditionalTree runs, since the title and every learned-state check
    /// read it.
    /// </summary>
    public static u_item SelectMysticWeapon { get; set; }

    public static List<u_item> AdditionalMaterial { get; set; }
    /// <summary>
    /// The node the confirm, exec and finish steps act on; it must be set before
    /// confirmAdditionalWindow.
    /// </summary>
    public static Additional SelectAdditional { get; set; }

    /// <summary>
    /// Static and only overwritten for ElementAttach additionals, so other types send whatever
    /// value was left from before.
    /// </summary>
    public static int MysticOption { get; set; }

    /// <summary>
    /// Additional
    /// </summary>
    public class Additional
    {
        /// <summary>
        /// Children starts empty and SceneObject null until dispAdditionalTree creates the item
        /// object.
        /// </summary>
        public Additional()
        {
            Children = new List<Additional>();
            SceneObject = null;
        }

        /// <summary>
        /// Parent is null for roots; Children keeps insertion order, and that order sets the row
        /// order in the layout.
        /// </summary>
        public m_mystic_additional AdditionalData { get; set; }
        public Additional Parent { get; set; }
        public List<Additional> Children { get; set; }
        public GameObject SceneObject { get; set; }

        /// <summary>
        /// ツリー要素数を取得する
        /// </summary>
        /// <returns></returns>
        public int getTreeHeight()
        {
            // Counts leaves, since a node with no children takes one row. Example: two children, a
            // leaf and a node with two leaf children, give 1 + 2 = 3 rows.
            int element_num;
            if (this.Children.Count == 0)
            {
                element_num = 1;
            }
            else
            {
                element_num = 0;
                foreach (Additional child in this.Children)
                {
                    element_num += child.getTreeHeight();
                }
            }
            return element_num;
        }

        /// <summary>
        /// ツリー上で位置
        /// </summary>
        /// <returns></returns>
        public int getHeightPosition()
        {
            // Row index of this node: the leaf rows taken by the siblings before it, plus the
            // parent's own row. Example: the parent sits on row 2 and the first sibling has 2
            // leaves, so the second child gets 2 + 2 = 4. A node with no parent returns 0.
            int position = 0;
            if (this.Parent != null)
            {
                // Siblings are compared by reference, so the loop stops at this exact instance.
                // The recursion into the parent climbs once per level up to the root.
                for (int i = 0, size = this.Parent.Children.Count; i < size; i++)
                {
                    if (this.Parent.Children[i] != this)
                    {
                        position += this.Parent.Children[i].getTreeHeight();
                    }
                    else
                    {
                        position += this.Parent.getHeightPosition();
                        break;
                    }
                }
            }
            return position;
        }
    }

    void Awake()
    {
        // The static reference is set before any menu change can use it.
        MenuMysticScriptObject = this.gameObject;

		this.treeRoot = new List<Additional>();
		this.additionalDict = new Dictionary<int, Additional>();
		// First pass: every entry with PreAdditional 0 becomes a root with no parent.
		foreach (var data in MasterData.MysticAdditionalData)
		{
			if (data.Value.PreAdditional == 0)
			{
				var a = new Additional();
				a.AdditionalData = data.Value;
				a.Parent = null;
				a.Children.Clear();
				this.treeRoot.Add(a);
				this.additionalDict.Add(data.Key, a);
			}
		}

		//リストで総当たりしないからスゲー時間かかるよ
		while (true)
		{
			// Each pass attaches any entry whose parent is already placed and that isn't placed
			// yet. Deeper levels therefore join on later passes, and children are added in the
			// master data's enumeration order.
			foreach (var data in MasterData.MysticAdditionalData)
			{
				if (data.Value.PreAdditional != 0 && this.additionalDict.ContainsKey(data.Value.PreAdditional) && !this.additionalDict.ContainsKey(data.Key))
				{
					var parent = additionalDict[data.Value.PreAdditional];

					var a = new Additional();
					a.AdditionalData = data.Value;
					a.Parent = parent;
					a.Children.Clear();
					this.additionalDict.Add(data.Key, a);
					parent.Children.Add(a);
				}
			}
			// Passes repeat until the dictionary holds as many nodes as the master data has
			// entries.
			if (this.additionalDict.Count == MasterData.MysticAdditionalData.Count)
			{
				break;
			}
		}

		// Templates are hidden so only the instantiated copies, which are activated explicitly,
		// show on screen.
		itemTemplate.SetActive(false);
        branchBaseTemplate.SetActive(false);
        branchHorizonTemplate.SetActive(false);
        branchVerticalTemplate.SetActive(false);
        branchAnimBaseTemplate.SetActive(false);
        branchAnimHorizonTemplate.SetActive(false);
        branchAnimVerticalTemplate.SetActive(false);

        // Cleared material list shared with whatever menu fills it before execAdditionalWeapon
        // reads it.
        AdditionalMaterial = new List<u_item>();
    }

	// Use this for initialization
	void Start ()
	{

		//リストドラッグ用の設定
		dragSetting.uiDraggablePanel.horizontalScrollBar = MainMenuScript.SideScrollBarObject.GetComponent<UIScrollBar> ();
	}

    public override GameObject Initialize()
    {
        return this.gameObject;
    }

    void Update()
    {
        // Two-phase wait armed by mysticEffectWait. First it polls until the effect object named
        // "RosettaBreak_Control" exists. Then it polls until its SpriteStudio animation stops
        // playing.
        if (waitingAnimation)
        {
            if (!isFinishAnimLoad)
            {
                if (MainMenuScript.MysticEffect.transform.Find("RosettaBreak_Control") != null)
                {
                    isFinishAnimLoad = true;
                }
            }
            else
            {
                var script = MainMenuScript.MysticEffect.transform.Find("RosettaBreak_Control").GetComponentInChildren<Script_SpriteStudio_Root>();
                if (script.StatusIsPlaying == false)
                {
                    // Clearing setMask stops LateUpdate from re-showing the alpha mask, and
                    // clearing both flags ends the polling.
                    setMask = false;
                    waitingAnimation = false;
                    isFinishAnimLoad = false;
                    MainMenuScript.MysticEffect.SetActive(false);

                    u_item rosetta = null;
                    // Same rosetta search as dispCreateMenu: the first owned item that is not a
                    // favorite, has Kind 3 and has Iid IID_ROSETTA.
                    foreach (var item in MenuCommon.UserItem.PossData)
                    {
                        if (!item.Value.Favorite && item.Value.Kind == 3 && item.Value.Iid == Define.IID_ROSETTA)
                        {
                            rosetta = item.Value;
                            break;
                        }
                    }

                    MainMenuScript.closeMenuInputMaskAlpha();
                    MainMenuScript.closeFooterInputMask();
                    // With no rosetta left, only an OK dialog is offered, and it goes back via
                    // returnTop. Otherwise a YES/NO dialog goes to closeCreateWindow or returnTop.
                    // The callbacks are passed as method names, so those names must match.
                    if (rosetta == null)
                    {
                        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[112], Vector2.zero, this.gameObject, "returnTop", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                    }
                    else
                    {
                        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict[111], Vector2.zero, this.gameObject, "closeCreateWindow", "はい", this.gameObject, "returnTop", "いいえ", false, "プレミアムメモリアを返喚する");
                    }

                    // The create menu is rebuilt behind the dialog in either case.
                    this.dispCreateMenu();
                }
            }
        }
    }

    void LateUpdate()
    {
        // Runs after every Update, so the alpha input mask is shown again each frame for as long
        // as the create animation sequence is running.
        if (this.setMask)
        {
            MainMenuScript.dispMenuInputMaskAlpha();
        }
    }

    private bool setMask;
    private bool waitingAnimation;
    private bool isFinishAnimLoad;

    /// <summary>
    /// 力の系譜表示
    /// </summary>
    private void dispAdditionalTree()
    {
        // Switches the shared UI to tree mode, with the side scroll bar that Start linked to the
        // drag panel.
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.SideScrollBar, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[44]);
        MainMenuScript.setSubCategoryName(Menu_Mystic.SelectMysticWeapon.getItemName(), false);

        //表示中リスト初期化
        int objMax = this.treeParent.transform.childCount;
        // Old items are removed from the last child down. Unity's Destroy takes effect at the end
        // of the frame, so the old objects still exist while the new ones are added.
        for (int i = objMax - 1; i >= 0; i--)
        {
            GameObject.Destroy(this.treeParent.transform.GetChild(i).gameObject);
        }

        this.dragSetting.gameObject.SetActive(true);
        // Fixed panel offset for tree mode; dispCreateMenu and waitAnim hide this panel instead.
        this.dragSetting.transform.localPosition = new Vector3(0, 110, 0);

        this.createMenu.SetActive(false);

        //枝オブジェクト作成
        foreach (var actual in this.additionalDict)
        {
            // One item object per node, parented under treeParent and linked back through
            // SceneObject. The line and frame passes below read that link.
            var item = GameObject.Instantiate(this.itemTemplate) as GameObject;
            item.name = string.Format("AdditionalNo" + actual.Value.AdditionalData.Id);
            item.transform.parent = this.treeParent.transform;
            item.transform.localScale = this.itemTemplate.transform.localScale;
            actual.Value.SceneObject = item;
            item.GetComponent<AdditionalItem>().setAdditionalItem(actual.Value);
            item.SetActive(true);
        }

        //枝オブジェクト展開座標
        var treeRoot = this.treeRoot;
        var size = treeRoot.Count;
        // Lays out every root subtree. A root has no parent, so getHeightPosition gives it row 0.
        for (int i = 0; i < size; i++)
        {
            var root = treeRoot[i];
            this.setTreePosition(root, 0, root.getHeightPosition());
        }

        //枝接続
        foreach (var actual in this.additionalDict)
        {
            var item = actual.Value.SceneObject.transform.GetComponent<AdditionalItem>();
            // LineAnimations is created once and then appended to, and resetAnimation walks it
            // later.
            if (item.LineAnimations == null)
            {
                item.LineAnimations = new List<GameObject>();
            }
            if (actual.Value.Children.Count > 0)
            {
                // The base line's animation lights up if any child of this node is learned.
                bool childIsLearning = false;
                foreach(var child in actual.Value.Children)
                {
                    if (SelectMysticWeapon.isLearningAdditional(child.AdditionalData.Id))
                    {
                        childIsLearning = true;
                        break;
                    }
                }

                //基準線
                var objBase = GameObject.Instantiate(this.branchBaseTemplate) as GameObject;
                objBase.name = "BranchBase";
                objBase.transform.parent = actual.Value.SceneObject.transform;
                // Base line runs right from the node; its length is half the depth step plus half
                // the line thickness. Example: itemOffset.x 200 and thickness 4 give length 102,
                // placed 2 below the node centre.
                objBase.transform.localScale = new Vector3(this.itemOffset.x / 2 + this.branchBaseTemplate.transform.localScale.y / 2, this.branchBaseTemplate.transform.localScale.y, this.branchBaseTemplate.transform.localScale.z);
                objBase.transform.localPosition = new Vector3(0, -(this.branchBaseTemplate.transform.localScale.y / 2), this.branchBaseTemplate.transform.localPosition.z);
                objBase.SetActive(true);
                var objBaseAnim = GameObject.Instantiate(this.branchAnimBaseTemplate) as GameObject;
                objBaseAnim.name = "BranchAnimBase";
                objBaseAnim.transform.parent = objBase.transform.parent;
                objBaseAnim.transform.localScale = objBase.transform.localScale;
                objBaseAnim.transform.localPosition = objBase.transform.localPosition;
                objBaseAnim.SetActive (childIsLearning);
                item.LineAnimations.Add(objBaseAnim);

                //分岐線
                var lineList = new List<GameObject>();
                // Running drop from the base line's end down to the current child's row. Each
                // vertical segment adds its length to it.
                float lineHeightPos = 0;
                for (int i = 0; i < actual.Value.Children.Count; i++)
                {
                    bool check = SelectMysticWeapon.isLearningAdditional(actual.Value.Children[i].AdditionalData.Id);
                    // The first child branches straight off the base end. Each later child first
                    // gets a vertical segment spanning the gap from the previous child's y to its
                    // own.
                    if (i > 0)
                    {
                        var objVertical = GameObject.Instantiate(this.branchVerticalTemplate) as GameObject;
                        objVertical.name = "BranchVertical" + i;
                        objVertical.transform.parent = actual.Value.SceneObject.transform;
                        objVertical.transform.localPosition = new Vector3(objBase.transform.localPosition.x + objBase.transform.localScale.x, objBase.transform.localPosition.y - lineHeightPos, this.branchBaseTemplate.transform.localPosition.z);
                        Vector3 child = actual.Value.Children[i].SceneObject.transform.localPosition;
                        // The length is the distance between the two sibling item positions, which
                        // setTreePosition has already set.
                        float height = Mathf.Abs(child.y - actual.Value.Children[i - 1].SceneObject.transform.localPosition.y);
                        objVertical.transform.localScale = new Vector3(height, this.branchVerticalTemplate.transform.localScale.y, this.branchVerticalTemplate.transform.localScale.z);
                        lineHeightPos += height;
                        objVertical.SetActive(true);

                        var objVerticalAnim = GameObject.Instantiate(this.branchAnimVerticalTemplate) as GameObject;
                        objVerticalAnim.name = "BranchAnimVertical" + i;
                        objVerticalAnim.transform.parent = objVertical.transform.parent;
                        objVerticalAnim.transform.localPosition = objVertical.transform.localPosition;
                        objVerticalAnim.transform.localScale = objVertical.transform.localScale;
                        // Vertical animations start hidden and are only lit when a later child
                        // turns out to be learned.
                        objVerticalAnim.SetActive(false);
                        item.LineAnimations.Add(objVerticalAnim);
                        lineList.Add(objVerticalAnim);
                    }

                    var objHorizon = GameObject.Instantiate(this.branchHorizonTemplate) as GameObject;
                    objHorizon.name = "BranchHorizon" + i;
                    objHorizon.transform.parent = actual.Value.SceneObject.transform;
                    objHorizon.transform.localPosition = new Vector3(objBase.transform.localPosition.x + objBase.transform.localScale.x, objBase.transform.localPosition.y - lineHeightPos, this.branchBaseTemplate.transform.localPosition.z);
                    // The horizontal stub is half a depth step long and uses the vertical
                    // template's thickness.
                    objHorizon.transform.localScale = new Vector3(this.itemOffset.x / 2, this.branchVerticalTemplate.transform.localScale.y, this.branchVerticalTemplate.transform.localScale.z);
                    objHorizon.SetActive(true);

                    var objHorizonAnim = GameObject.Instantiate(this.branchAnimHorizonTemplate) as GameObject;
                    objHorizonAnim.name = "BranchAnimHorizon" + i;
                    objHorizonAnim.transform.parent = objHorizon.transform.parent;
                    objHorizonAnim.transform.localPosition = objHorizon.transform.localPosition;
                    objHorizonAnim.transform.localScale = objHorizon.transform.localScale;
                    objHorizonAnim.SetActive(check);
                    item.LineAnimations.Add(objHorizonAnim);

                    // A learned child lights every vertical segment gathered so far, meaning the
                    // whole trunk from the base down to it. Example: with three children and only
                    // the third learned, verticals 1 and 2 and horizontal 2 light up.
                    if (check)
                    {
                        foreach (var animObj in lineList)
                        {
                            animObj.SetActive(true);
                        }
                    }
                }
            }
        }

        //外側の黒枠めんどくさー
        Vector2? blankTopLeft = null;
        Vector2? blankBottomRight = null;
        // Finds the bounding box of all item positions: top-left takes the smallest x and largest
        // y, and bottom-right takes the largest x and smallest y.
        foreach (var actual in this.additionalDict)
        {
            var pos = actual.Value.SceneObject.transform.localPosition;
            if (!blankTopLeft.HasValue)
            {
                blankTopLeft = new Vector2(pos.x, pos.y);
            }
            else
            {
                bool changed = false;
                float newX = blankTopLeft.Value.x;
                float newY = blankTopLeft.Value.y;
                if (blankTopLeft.Value.x > pos.x) { changed = true; newX = pos.x; }
                if (blankTopLeft.Value.y < pos.y) { changed = true; newY = pos.y; }
                if(changed)
                {
                    blankTopLeft = new Vector2(newX, newY);
                }
            }
            if(!blankBottomRight.HasValue)
            {
                blankBottomRight = new Vector2(pos.x, pos.y);
            }
            else
            {
                bool changed = false;
                float newX = blankBottomRight.Value.x;
                float newY = blankBottomRight.Value.y;
                if (blankBottomRight.Value.x < pos.x) { changed = true; newX = pos.x; }
                if (blankBottomRight.Value.y > pos.y) { changed = true; newY = pos.y; }
                if (changed)
                {
                    blankBottomRight = new Vector2(newX, newY);
                }
            }
        }

        // Both values are set as soon as any node exists, so the frame is hidden only when the
        // dictionary is empty.
        if (blankTopLeft.HasValue && blankBottomRight.HasValue)
        {
            // The frame is anchored at the top-left corner pushed outward by the margin and scaled
            // to the span plus two margins. Example: x from 0 to 400, y from 0 to -300, margin
            // (50,40) give position (-50,40) and size (500,380).
            Vector3 pos = new Vector3(blankTopLeft.Value.x - this.mapSideSpace.x, blankTopLeft.Value.y + this.mapSideSpace.y, 0);
            Vector3 frameSize = new Vector3(Mathf.Abs(blankTopLeft.Value.x - blankBottomRight.Value.x) + this.mapSideSpace.x * 2, Mathf.Abs(blankTopLeft.Value.y - blankBottomRight.Value.y) + this.mapSideSpace.y * 2, 0);
            this.baseWindow.transform.localPosition = pos;
            this.baseWindow.transform.localScale = frameSize;
            this.baseWindow.gameObject.SetActive(true);
        }
        else
        {
            this.baseWindow.gameObject.SetActive(false);
        }

        //基準枠サイズでクリッピングもう一回リセット(ガー)
        this.dragSetting.clippingReset();
    }

    //枝オブジェクト展開座標
    private void setTreePosition(Additional additional_data, int width, int height)
    {
        // Example: initial position (0,0), offset (200,-100), depth 2 and row 3 place the item at
        // (400,-300,-50).
        additional_data.SceneObject.transform.localPosition = new Vector3(this.additionalInitPosition.x + this.itemOffset.x * width, this.additionalInitPosition.y + this.itemOffset.y * height, -50);
        var children = additional_data.Children;
        var childSize = children.Count;
        for (int i = 0; i < childSize; i++)
        {
            var child = children[i];
            // Each child is one depth further right. Its row is recomputed from its own position,
            // so the height argument only sets this node's own row.
            setTreePosition(child, width + 1, child.getHeightPosition());
        }

    }

    /// <summary>
    /// 力の系譜詳しく表示
    /// </summary>
    private void confirmAdditionalWindow()
    {
        SoundDrv.PlaySe("se1001");
        // The YES answer calls execAdditionalWeapon by name; the additional's name fills the
        // window text.
        MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO, string.Format(MenuCommon.WindowTextDataDict[110], Menu_Mystic.SelectAdditional.AdditionalData.Name), Vector2.zero, this.gameObject, "execAdditionalWeapon", "はい", null, null, "いいえ", true, "レアアイテムを消費する");
    }

    private void execAdditionalWeapon()
    {
        SoundDrv.PlaySe("se1001");

        MainMenuScript.closeMenuWindow();

        // Only item Ids are sent, in the order AdditionalMaterial holds them.
        var materials = new List<string>();
        foreach (var record in Menu_Mystic.AdditionalMaterial)
        {
            materials.Add(record.Id);
        }

        if (Menu_Mystic.SelectAdditional.AdditionalData.Type == m_mystic_additional.AdditionalType.ElementAttach)
        {
            // Reads the element from the daisy-chain entry nearest the centre at the moment of
            // confirming.
            Menu_Mystic.MysticOption = AddElementDaisyChain.findNearCenterCategory().GetComponent<AddElementDaisyChain>().ElementType;
        }

        // 断絶古代兵器のChao表示に必要
        GameObject apiObj= new GameObject("mystic_additional_apiobj");
        Item_setadditional setAdditional_api = apiObj.AddComponent<Item_setadditional>();
        setAdditional_api.startAdditional(Menu_Mystic.SelectAdditional.AdditionalData.Id, Menu_Mystic.MysticOption, Menu_Mystic.SelectMysticWeapon.Id, materials, this);
    }

    public void finishAdditionalWeapon()
    {
        MainMenuScript.closeMysticDetailWindow();

        SoundDrv.PlaySe("se1025");

        // Refreshes the item that was just applied and its children, since the display state of
        // both reads the node.
        Menu_Mystic.SelectAdditional.SceneObject.GetComponent<AdditionalItem>().setAdditionalItem(Menu_Mystic.SelectAdditional);

        foreach (var actual in Menu_Mystic.SelectAdditional.Children)
        {
            actual.SceneObject.GetComponent<AdditionalItem>().setAdditionalItem(actual);
        }

        Menu_Mystic.SelectAdditional.SceneObject.GetComponent<AdditionalItem>().runEffect();

        if (Menu_Mystic.SelectAdditional.Parent!=null)
        {
            // The index in the parent's Children is the branch position, so the parent can enable
            // the line leading to this child.
            Menu_Mystic.SelectAdditional.Parent.SceneObject.GetComponent<AdditionalItem>().childRootEnable(Menu_Mystic.SelectAdditional.Parent.Children.IndexOf(Menu_Mystic.SelectAdditional));
        }
    }

    //生成メニュー
    private void dispCreateMenu()
    {
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[46]);
        // The create menu view: tree panel hidden, weapon selection shown.
        MainMenuScript.setSubCategoryName("封印されし15の武器", false);

        //表示中リスト初期化
        int objMax = this.treeParent.transform.childCount;
        for (int i = objMax - 1; i >= 0; i--)
        {
            GameObject.Destroy(this.treeParent.transform.GetChild(i).gameObject);
        }

        this.createMenu.SetActive(true);
        this.createMenu.transform.localPosition = Vector3.zero;
        this.dragSetting.gameObject.SetActive(false);

        u_item rosetta = null;
        foreach (var item in MenuCommon.UserItem.PossData)
        {
            if (!item.Value.Favorite && item.Value.Kind == 3 && item.Value.Iid == Define.IID_ROSETTA)
            {
                rosetta = item.Value;
                break;
            }
        }
        // Shared with the party menu; it is null when no rosetta is owned.
        Menu_PartyScript.AlchemyTarget = rosetta;

        // Weapons stay visible either way. Without a rosetta their colliders are off, the arm
        // sprite is tinted with createDisableColor and the particles stop.
        if (rosetta != null)
        {
            this.centerRosetta.SetActive(true);
            this.noRosetta.SetActive(false);
            foreach (var weapon in this.weaponObjectList)
            {
                weapon.GetComponent<Collider>().enabled = true;
                weapon.transform.Find("Arms").GetComponent<UISprite>().color = Color.white;
                weapon.transform.Find("Particle_WeaponEffect").GetComponent<ParticleSystem>().Play();
                weapon.SetActive(true);
            }
        }
        else
        {
            this.centerRosetta.SetActive(false);
            this.noRosetta.SetActive(true);
            foreach (var weapon in this.weaponObjectList)
            {
                weapon.GetComponent<Collider>().enabled = false;
                weapon.transform.Find("Arms").GetComponent<UISprite>().color = this.createDisableColor;
                weapon.transform.Find("Particle_WeaponEffect").GetComponent<ParticleSystem>().Stop();
                weapon.SetActive(true);
            }
        }
    }

    public void finishCreateMystic()
    {
        // The plain mask is swapped for the alpha mask before the menu change. changeBodyMenu is
        // given "waitAnim" by name as the step to run on this object.
        MainMenuScript.closeMenuInputMask();
        MainMenuScript.dispMenuInputMaskAlpha();

        MainMenuScript.popBackState();
        MainMenuScript.changeBodyMenu("Menu_Mystic", Menu_Mystic.MenuMysticScriptObject, "waitAnim", null, false, false);
    }

    //だみぃ
    private void dispBlank()
    {

    }

    /// <summary>
    /// Started by name from waitAnim, so it must keep this name. After a one-second pause it shows
    /// the break effect and hands over to Update.
    /// </summary>
    IEnumerator mysticEffectWait()
    {
        // 1秒間何もしないで待機して
        yield return new WaitForSeconds(1f);

        SoundDrv.PlaySe("se1029");

        MainMenuScript.MysticEffect.transform.localPosition = Vector3.zero;
        MainMenuScript.MysticEffect.SetActive(true);

        this.centerRosetta.SetActive(false);

        GameObject effect_root;
        // The effect prefab is instantiated once under MysticEffect and named
        // "RosettaBreak_Control"; later runs reuse it. Update finds it by that name.
        if (MainMenuScript.MysticEffect.transform.childCount == 0)
        {
            effect_root = GameObject.Instantiate(
                  MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().mysticEffectPrefab) as GameObject;
            effect_root.layer = MainMenuScript.MysticEffect.layer;

            // あくまでこのエフェクトはラベル
            effect_root.transform.parent = MainMenuScript.MysticEffect.transform;
            Vector3 trans = new Vector3(0, 0, -1000);
            effect_root.transform.localPosition = trans;
            effect_root.transform.localScale = Vector3.one;
            effect_root.name = "RosettaBreak_Control";
        }
        else
        {
            // 既にあるやつ取得
            effect_root = MainMenuScript.MysticEffect.transform.Find("RosettaBreak_Control").gameObject;
        }
        Script_SpriteStudio_Root mystic_anim = effect_root.GetComponentInChildren<Script_SpriteStudio_Root>();

        mystic_anim.AnimationPlay(-1, 1, -1, 0.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);

        // Both flags are set last, so Update starts polling only after the animation has been told
        // to play.
        waitingAnimation = true;
        this.isFinishAnimLoad = false;
    }

    private void waitAnim()
    {
        // Shows the create layout with every weapon hidden and only the centre rosetta visible
        // while the effect runs.
        MainMenuScript.dispFooterInputMask();
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[46]);
        MainMenuScript.setSubCategoryName("封印されし15の武器", false);

        //表示中リスト初期化
        int objMax = this.treeParent.transform.childCount;
        for (int i = objMax - 1; i >= 0; i--)
        {
            GameObject.Destroy(this.treeParent.transform.GetChild(i).gameObject);
        }

        this.createMenu.SetActive(true);
        this.createMenu.transform.localPosition = Vector3.zero;
        this.dragSetting.gameObject.SetActive(false);

        this.centerRosetta.SetActive(true);
        foreach (var weapon in this.weaponObjectList)
        {
            weapon.SetActive(false);
        }

        // setMask keeps LateUpdate re-showing the alpha mask, and the two wait flags are reset so
        // Update stays idle until the coroutine arms it.
        this.setMask = true;
        this.isFinishAnimLoad = false;
        this.waitingAnimation = false;
        MainMenuScript.dispMenuInputMaskAlpha();
        this.StartCoroutine("mysticEffectWait");
    }

    private void returnTop()
    {
        MainMenuScript.closeMenuWindow();
        // Pops the stored back state and then presses the main menu's back button.
        MainMenuScript.popBackState();
        MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButton();
    }

    private void closeCreateWindow()
    {
        MainMenuScript.closeMenuWindow();
        SoundDrv.PlaySe("se1001");
        // Declining to continue after a creation goes back to a fresh create menu.
        this.dispCreateMenu();
    }
    
    public void resetAnimation()
    {
        // Restarts every visible line animation from its start so they play in step. Children
        // without an AdditionalItem are skipped.
        int objMax = this.treeParent.transform.childCount;
        for (int i = 0; i < objMax; i++)
        {
            var item = this.treeParent.transform.GetChild(i).GetComponent<AdditionalItem>();
            if (item != null)
            {
                foreach (var anim in item.LineAnimations)
                {
                    if (anim.activeSelf)
                    {
                        anim.GetComponent<Animation>().Stop();
                        anim.GetComponent<Animation>().Play();
                    }
                }
            }
        }
    }
}

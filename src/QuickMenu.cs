/*
 * Shows a small spinning shortcut menu over a tapped list entry, in one of three layouts: one for
 * a unit (u_character), one for an item (u_item) and one for a stock entry (u_stock). A dispMenu
 * overload sets up the matching layout. It copies the entry's icon onto a root that slides from
 * the entry's screen spot to the center. It also starts a spin, driven by a hidden helper object
 * whose tweened position Update copies into the sets' rotation. Tapping an option records
 * selectItemType and runs setOutAnimation. Update then polls until the visible entries and the
 * spin have finished, calls selectShortcutFunc to open the matching screen, and hides the menu.
 * Selling first shows a yes/no dialog, and its callback starts the close.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tween callbacks and dialog callbacks reach this object by method name, so the private methods
/// named in strings (finishMemoriaMenuInAnim, finishMemoriaMenuOutAnim, execCharacterSell,
/// execItemSell) are entry points even though nothing here calls them directly.
/// </summary>
public class QuickMenu : MonoBehaviour
{
    /// <summary>
    /// While the menu shows, exactly one of these three sets is active. setOutAnimation and Update
    /// use that to tell which layout is open, and Update rotates all three during the spin.
    /// </summary>
    public GameObject CharacterSet;
    public GameObject ItemSet;
    public GameObject ScripSet;

    /// <summary>
    /// Values double as indexes into QuickMenuItem, so this order must match the list: Fusion is 0,
    /// MemoriaCancel 7, Alchemy 8 through ItemCancel 12, ScripShop 13 and ScripCancel 14. The loops
    /// walk each layout as a contiguous range, so a new option must sit inside its group's range.
    /// None (-1) means no choice.
    /// </summary>
    public enum UseSelect
    {
        None = -1,

        Fusion,
        ExFusion,
        OverFusion,
        PlusUp,
        SellMemoria,
        PremiumSkill,
        JobSkill,
        MemoriaCancel,

        Alchemy,
        ExAlchemy,
        Use,
        SellItem,
        ItemCancel,

        ScripShop,
        ScripCancel,

        max,
    }

    /// <summary>
    /// After a dispMenu call with a non-null argument, only the matching target is non-null. The
    /// others are cleared so that selectShortcutFunc and cancelQuickMenu can tell which layout is
    /// open.
    /// </summary>
    public u_character TargetCharacter { get; set; }
    public u_item TargetItem { get; set; }
    public u_stock TargetStock { get; set; }

    /// <summary>
    /// The option picked by the last tap. Update hands it to selectShortcutFunc once the close
    /// animation ends, and each dispMenu resets it to None so an earlier choice can't run again.
    /// </summary>
    private UseSelect selectItemType = UseSelect.None;

    // 左右に何度回すか
	public int IconRotate = 180;
    // アニメーション時間
	public float AnimationTime = 0.3f;
    // アニメーション管理用を行うかのフラグ
    private bool isPlayingMenuRotateAnim = false;
    // 閉じるアニメーション待ち判定フラグ
    private bool waitingCloseAnimFinish = false;
    // 回転アニメーション用のオブジェクト
    private GameObject menuRotObject = null;
    // リスト画面のオブジェクト
    private GameObject listObject = null;

    /// <summary>
    /// Indexed by (int)UseSelect, so it needs at least 15 entries, one per option from Fusion (0)
    /// to ScripCancel (14).
    /// </summary>
    public List<QuickMenu_Item> QuickMenuItem;

    /// <summary>
    /// Each icon root holds a copy of the tapped entry's icon. dispMenu shows exactly one of the
    /// three roots and tweens it between the entry's screen position and the center.
    /// </summary>
    public GameObject memoriaIconRoot;
    public GameObject itemIconRoot;
    public UISprite itemIcon;
    public UISprite itemRare;
    public UISprite itemRareFrame;
    public UILabel itemName;

    public GameObject scripIconRoot;
    public UISprite scripIcon;
    public UISprite scripRare;
    public UISprite scripRareFrame;
    public UILabel scripName;

    /// <summary>
    /// Shared by both sell options: the unit layout picks its sprite by MogPoint, and the item
    /// layout always sets it back.
    /// </summary>
    public UISprite sellIcon;

    void Start()
    {
        // Hides the menu at startup; it appears only through dispMenu.
        closeMenu();
    }

    void Update()
    {
        // 自分が回転アニメ中
        if (isPlayingMenuRotateAnim)
        {
            // The helper's position is used as an angle. dispMenu tweens its z from IconRotate to
            // 0, so with IconRotate 180 all three sets turn from 180 degrees about z back to 0
            // over AnimationTime seconds, and setOutAnimation runs it from 0 to 180. The value
            // goes to world eulerAngles, and the finish callbacks later reset local rotation to
            // identity.
            CharacterSet.transform.eulerAngles = menuRotObject.transform.localPosition;
            ItemSet.transform.eulerAngles = menuRotObject.transform.localPosition;
            ScripSet.transform.eulerAngles = menuRotObject.transform.localPosition;
        }

        // アイテム/スクロールいずれかが全部閉じ終えるのを待っている判定中だったら
        if (waitingCloseAnimFinish)
        {
            // 見えているアイコンを走査する
            bool isFinished = true;
            // Only the active set's index range is checked, and entries that dispMenu hid take no
            // part in the wait.
            if (CharacterSet.activeSelf)
            {
                // メモリアアイコン/メニューアイテムを確認する
                for (int i = (int)UseSelect.Fusion; i <= (int)UseSelect.MemoriaCancel; i++)
                {
                    if (QuickMenuItem[i].gameObject.activeSelf && QuickMenuItem[i].IsAnimPlaying)
                    {
                        isFinished = false;
                        break;
                    }
                }
            }
            else if (ItemSet.activeSelf)
            {
                // アイテムアイコン/メニューアイテムを確認する
                for (int i = (int)UseSelect.Alchemy; i <= (int)UseSelect.ItemCancel; i++)
                {
                    if (QuickMenuItem[i].gameObject.activeSelf && QuickMenuItem[i].IsAnimPlaying)
                    {
                        isFinished = false;
                        break;
                    }
                }
            }
            else if (ScripSet.activeSelf)
            {
                // スクロールアイコン/メニューアイテムを確認する
                for (int i = (int)UseSelect.ScripShop; i <= (int)UseSelect.ScripCancel; i++)
                {
                    if (QuickMenuItem[i].gameObject.activeSelf && QuickMenuItem[i].IsAnimPlaying)
                    {
                        isFinished = false;
                        break;
                    }
                }
            }
            // 回転アニメの途中だったら
            if (isPlayingMenuRotateAnim)
            {
                // The spin ends only when finishMemoriaMenuOutAnim clears the flag, so the close
                // also waits for that callback even when every entry is done.
                isFinished = false;
            }

            // チェック結果走査して終わっていたら
            if (isFinished)
            {
                // The flag is cleared first so the action runs once. selectShortcutFunc runs while
                // the menu is still active, then closeMenu deactivates the object, which also
                // stops further Update calls.
                waitingCloseAnimFinish = false;
                selectShortcutFunc(selectItemType);
                closeMenu();
            }
        }
    }

    // メニューの開始
    public void dispMenu(u_character target_char,GameObject list_object)
    {
        // All three targets are rewritten so that only the unit is set. With a null unit nothing
        // below runs and the menu's active state is left untouched.
        TargetCharacter = target_char;
        TargetItem = null;
        TargetStock = null;
        listObject = list_object;

        selectItemType = UseSelect.None;

        // 選択したメモリアから適用する
        if (TargetCharacter != null)
        {
            // マスターユニットを取得する
            m_unit_character unitChar = TargetCharacter.getUnitData();

            // レベルアップ合成
            QuickMenuItem[(int)UseSelect.Fusion].gameObject.SetActive(!TargetCharacter.isMaterialMemoria());
            // Each option has two switches: SetActive decides whether it shows at all, and
            // setEnable decides whether it can be chosen. Material units hide the whole fusion
            // group, and the premium-only options also need IsPremium.
            QuickMenuItem[(int)UseSelect.Fusion].setEnable(!TargetCharacter.isLimitLv());

            // Ex合成
            QuickMenuItem[(int)UseSelect.ExFusion].gameObject.SetActive(!TargetCharacter.isMaterialMemoria());
            QuickMenuItem[(int)UseSelect.ExFusion].setEnable(unitChar.isTakeEXFusionRecipe());

            // サポメ合成
            QuickMenuItem[(int)UseSelect.OverFusion].gameObject.SetActive(unitChar.IsPremium && !TargetCharacter.isMaterialMemoria());
            QuickMenuItem[(int)UseSelect.OverFusion].setEnable(!TargetCharacter.isOverFusionLimit());

            // レンジアップ
            QuickMenuItem[(int)UseSelect.PlusUp].gameObject.SetActive(unitChar.IsPremium && !TargetCharacter.isMaterialMemoria());
            QuickMenuItem[(int)UseSelect.PlusUp].setEnable(TargetCharacter.isPossiblePlusUp());

            // 返喚
            bool enableReturn = true;
            // お気に入り
            if (TargetCharacter.Favorite)
            {
                enableReturn = false;
            }
            // リーダーキャラ
            else if (TargetCharacter.isLeader())
            {
                enableReturn = false;
            }
            // パーティメンバー
            else if (TargetCharacter.isPartyMember())
            {
                enableReturn = false;
            }
            // ギルガメッシュ
            else if (TargetCharacter.isGilgamesh())
            {
                enableReturn = false;
            }
            // 売却不可
            else if (unitChar.Unsellable)
            {
                enableReturn = false;
            }

            // SellMemoria keeps whatever visibility it had, and only its enabled state changes. It
            // is disabled when the unit is a favorite, the leader, a party member, isGilgamesh, or
            // marked Unsellable; any one match is enough.
            QuickMenuItem[(int)UseSelect.SellMemoria].setEnable(enableReturn);
            // モグポなら異なるアイコンセットする
            if(unitChar.MogPoint > 0)
            {
                // A positive MogPoint swaps the sell sprite. The item layout sets the other sprite
                // back, so the choice never carries over from one open to the next.
                sellIcon.spriteName = "Menu_CategoryIcon_16";
            }
            else
            {
                sellIcon.spriteName = "Menu_CategoryIcon_34";
            }

            // プレミアムスキル
            QuickMenuItem[(int)UseSelect.PremiumSkill].gameObject.SetActive(unitChar.IsPremium && !TargetCharacter.isMaterialMemoria());
            // Enabled only when the unit can learn a premium skill and holds none yet, that is,
            // when getPremiumSkillData returns null.
            QuickMenuItem[(int)UseSelect.PremiumSkill].setEnable(TargetCharacter.isPremiumSkillLearnSet() && TargetCharacter.getPremiumSkillData() == null);

            // ジョブ
            QuickMenuItem[(int)UseSelect.JobSkill].gameObject.SetActive(unitChar.IsPremium && !TargetCharacter.isMaterialMemoria());
            QuickMenuItem[(int)UseSelect.JobSkill].setEnable(unitChar.isTakeSkillFusionRecipe());

            // アイコン生成
            int childCount = memoriaIconRoot.transform.childCount;
            // Old copies are removed back to front before the new one is added. Destroy is
            // deferred to the end of the frame, so the old children still exist during this call.
            for (int i = childCount - 1; i >= 0; i--)
            {
                Destroy(memoriaIconRoot.transform.GetChild(i).gameObject);
            }
            // The icon is a clone of the tapped list entry. Its collider and input scripts are
            // switched off so the copy only displays and can't be tapped, dragged or long-pressed.
            GameObject icon_object = Instantiate(list_object) as GameObject;
            icon_object.GetComponent<Collider>().enabled = false;
            icon_object.GetComponent<UIButtonMessage>().enabled = false;
            icon_object.GetComponent<UIDragPanelContents>().enabled = false;
            icon_object.GetComponent<LongtapButton>().enabled = false;
            icon_object.GetComponent<DisableDisplayLabel>().enabled = false;
            // Parented under memoriaIconRoot and reset to its origin at unit scale, so the root
            // alone controls where the copy sits.
            icon_object.transform.parent = memoriaIconRoot.transform;
            icon_object.transform.localPosition = Vector3.zero;
            icon_object.transform.localScale = Vector3.one;

            // レイヤー付け替え
            int layer = LayerMask.NameToLayer("Water");
            icon_object.layer = layer;

            // Only the clone and its direct children are moved to this layer; deeper descendants
            // keep their own layer.
            childCount = icon_object.transform.childCount;
            for (int i = childCount - 1; i >= 0; i--)
            {
                icon_object.transform.GetChild(i).gameObject.layer = layer;
            }

            memoriaIconRoot.SetActive(true);
            itemIconRoot.SetActive(false);
            scripIconRoot.SetActive(false);

            // Converts the entry's world position to pixels, then to the root's local space around
            // the screen center. Example: with a 1080-pixel-wide camera and the entry at x 700,
            // pixelWidth / 2 is integer division giving 540, so x becomes 160 times
            // cameraOrthographicSize. z is fixed at -10.
            Vector3 screenPos = Menu_ItemListScript.getCamera().WorldToScreenPoint(listObject.transform.position);
            memoriaIconRoot.transform.localPosition = new Vector3((screenPos.x - Menu_ItemListScript.getCamera().pixelWidth / 2) * GameResData.cameraOrthographicSize,
                                                                   (screenPos.y - Menu_ItemListScript.getCamera().pixelHeight / 2) * GameResData.cameraOrthographicSize,
                                                                   -10f);

            // テンプレートアニメーション
            if (menuRotObject != null)
            {
                // Any helper left from an earlier open or close is destroyed before a fresh one is
                // made, so each call leaves one helper object.
                Destroy(menuRotObject);
                menuRotObject = null;
            }
            // A new GameObject has no parent, so its localPosition equals its world position, and
            // the tween below moves it freely.
            menuRotObject = new GameObject();
            menuRotObject.transform.localPosition = new Vector3(0,0,IconRotate);
            menuRotObject.transform.localRotation = Quaternion.identity;
            menuRotObject.transform.localScale = Vector3.one;

            // The tween drives z from IconRotate to 0. When it ends, NGUI sends
            // finishMemoriaMenuInAnim to this object, which clears isPlayingMenuRotateAnim and
            // lets the select handlers accept taps again.
            TweenPosition rotAnim = TweenPosition.Begin(menuRotObject, AnimationTime, Vector3.zero);
            rotAnim.eventReceiver = gameObject;
            rotAnim.callWhenFinished = "finishMemoriaMenuInAnim";

            isPlayingMenuRotateAnim = true;

            // Starts the in animation on all eight unit options, including the hidden ones.
            for (int i= (int)UseSelect.Fusion; i <= (int)UseSelect.MemoriaCancel; i++)
            {
                QuickMenuItem[i].startInAnimation();
            }

            // The root was just placed over the list entry, so this eases it to the center over
            // the same duration as the spin.
            TweenPosition tweenIcon = TweenPosition.Begin(memoriaIconRoot, AnimationTime, Vector3.zero);
            tweenIcon.method = UITweener.Method.EaseInOut;

            // Only the unit set is active, which later tells setOutAnimation and Update which
            // index range to use.
            CharacterSet.SetActive(true);
            ItemSet.SetActive(false);
            ScripSet.SetActive(false);
            gameObject.SetActive(true);
            // The menu is shown at the parent's origin, shifted to z -500.
            gameObject.transform.localPosition = new Vector3(0, 0, -500f);
        }
    }

    // アイテムのメニューの開始
    public void dispMenu(u_item target_item,GameObject list_object)
    {
        // Follows the same sequence as the unit overload, but with the item set; only TargetItem
        // is kept.
        TargetCharacter = null;
        TargetItem = target_item;
        TargetStock = null;
        listObject = list_object;

        selectItemType = UseSelect.None;
        if (TargetItem != null)
        {
            // アルケミ
            QuickMenuItem[(int)UseSelect.Alchemy].gameObject.SetActive(true);
            // Alchemy, ExAlchemy and SellItem are always shown. Use shows only for items whose
            // Kind is 3, and is enabled only when the item can be used and isn't a favorite.
            QuickMenuItem[(int)UseSelect.Alchemy].setEnable(!TargetItem.isLimitLv());

            // Ex錬金
            QuickMenuItem[(int)UseSelect.ExAlchemy].gameObject.SetActive(true);
            QuickMenuItem[(int)UseSelect.ExAlchemy].setEnable(TargetItem.isTakeAlchemyRecipe());

            // 使用
            QuickMenuItem[(int)UseSelect.Use].gameObject.SetActive(TargetItem.Kind == 3);
            QuickMenuItem[(int)UseSelect.Use].setEnable(TargetItem.canUse() && !TargetItem.Favorite);

            // 売却
            bool enableSell = true;
            // お気に入り
            if (TargetItem.Favorite)
            {
                enableSell = false;
            }
            // リーダーアイテム
            else if(TargetItem.isLeaderItem())
            {
                enableSell = false;
            }
            // パーティ装備中：オーナー付きなのでチェックは不要？ 念のため入れておく
            else if (!string.IsNullOrEmpty(TargetItem.OwnerId))
            {
                enableSell = false;
            }
            // パーティ装備中（クエスト中用）
            else if (MenuCommon.isPartyEquipItem(TargetItem.Id))
            {
                enableSell = false;
            }
            sellIcon.spriteName = "Menu_CategoryIcon_34";
            
            QuickMenuItem[(int)UseSelect.SellItem].gameObject.SetActive(true);
            // Selling is blocked when the item is a favorite, a leader item, has a non-empty
            // OwnerId, or is listed by Id in MenuCommon's party equipment; any one match is
            // enough.
            QuickMenuItem[(int)UseSelect.SellItem].setEnable(enableSell);

            // アイコン生成
            itemIcon.atlas = AssetLoader.GetItemAtlas();
            // Here the icon is built from sprite data rather than cloned from the list entry, so
            // only the atlas, sprite names and name label are set.
            itemIcon.spriteName = TargetItem.getIconName();
            itemName.text = TargetItem.getItemName();
            itemRare.spriteName = MenuCommon.GetItemRarityIconSprName(TargetItem);
            itemRareFrame.spriteName = MenuCommon.GetItemRarityFrameSprName(TargetItem);

            memoriaIconRoot.SetActive(false);
            itemIconRoot.SetActive(true);
            scripIconRoot.SetActive(false);

            // The start point is the entry's child named ItemIcon. Transform.Find returns null
            // when no such child exists, and the position lookup then throws.
            Vector3 screenPos = Menu_ItemListScript.getCamera().WorldToScreenPoint(listObject.transform.Find("ItemIcon").position);
            itemIconRoot.transform.localPosition = new Vector3((screenPos.x - Menu_ItemListScript.getCamera().pixelWidth / 2) * GameResData.cameraOrthographicSize,
                                                                   (screenPos.y - Menu_ItemListScript.getCamera().pixelHeight / 2) * GameResData.cameraOrthographicSize,
                                                                   -10f);
            // テンプレートアニメーション
            if (menuRotObject != null)
            {
                Destroy(menuRotObject);
                menuRotObject = null;
            }
            menuRotObject = new GameObject();
            menuRotObject.transform.localPosition = new Vector3(0, 0, IconRotate);
            menuRotObject.transform.localRotation = Quaternion.identity;
            menuRotObject.transform.localScale = Vector3.one;

            TweenPosition rotAnim = TweenPosition.Begin(menuRotObject, AnimationTime, Vector3.zero);
            rotAnim.eventReceiver = gameObject;
            // The item and stock overloads reuse finishMemoriaMenuInAnim, which resets all three
            // sets the same way.
            rotAnim.callWhenFinished = "finishMemoriaMenuInAnim";

            isPlayingMenuRotateAnim = true;

            // Items use options 8 through 12.
            for (int i = (int)UseSelect.Alchemy; i <= (int)UseSelect.ItemCancel; i++)
            {
                QuickMenuItem[i].startInAnimation();
            }

            TweenPosition tweenIcon = TweenPosition.Begin(itemIconRoot, AnimationTime, Vector3.zero);
            tweenIcon.method = UITweener.Method.EaseInOut;

            CharacterSet.SetActive(false);
            ItemSet.SetActive(true);
            ScripSet.SetActive(false);
            gameObject.SetActive(true);
            gameObject.transform.localPosition = new Vector3(0, 0, -500f);
        }
    }

    // スクロールのメニューの開始
    public void dispMenu(u_stock target_stock, GameObject list_object)
    {
        // Follows the same sequence as the other overloads, but with the stock set; only
        // TargetStock is kept.
        TargetCharacter = null;
        TargetItem = null;
        TargetStock = target_stock;
        listObject = list_object;

        selectItemType = UseSelect.None;
        if (TargetStock != null)
        {
            // マスターストック取得
            m_unit_stock stock = TargetStock.getStockData();

            // スクリップショップ（取引カテゴリがないものは非表示化する）
            bool isEnableSell = stock.TradeCategory == -1 ? false : true;

            // ScripShop is shown and enabled together: a TradeCategory of -1 hides it, and any
            // other value shows it. ScripCancel keeps its previous visibility.
            QuickMenuItem[(int)UseSelect.ScripShop].gameObject.SetActive(isEnableSell);
            QuickMenuItem[(int)UseSelect.ScripShop].setEnable(isEnableSell);

            // アイコン生成
            scripIcon.atlas = AssetLoader.GetItemAtlas();
            // The sprites and rarity come from the stock's Iid through MenuCommon, with the fixed
            // first argument 21. The name comes from the master stock data.
            scripIcon.spriteName = MenuCommon.GetIconSprName(21, TargetStock.Iid);
            scripName.text = stock.Name;
            scripRare.spriteName = MenuCommon.GetItemRarityIconSprName(21, TargetStock.Iid);
            scripRareFrame.spriteName = MenuCommon.GetRarityFrameSprName(21, TargetStock.Iid);

            memoriaIconRoot.SetActive(false);
            itemIconRoot.SetActive(false);
            scripIconRoot.SetActive(true);

            Vector3 screenPos = Menu_ItemListScript.getCamera().WorldToScreenPoint(listObject.transform.Find("ItemIcon").position);
            scripIconRoot.transform.localPosition = new Vector3((screenPos.x - Menu_ItemListScript.getCamera().pixelWidth / 2) * GameResData.cameraOrthographicSize,
                                                                   (screenPos.y - Menu_ItemListScript.getCamera().pixelHeight / 2) * GameResData.cameraOrthographicSize,
                                                                   -10f);
            // テンプレートアニメーション
            if (menuRotObject != null)
            {
                Destroy(menuRotObject);
                menuRotObject = null;
            }
            menuRotObject = new GameObject();
            menuRotObject.transform.localPosition = new Vector3(0, 0, IconRotate);
            menuRotObject.transform.localRotation = Quaternion.identity;
            menuRotObject.transform.localScale = Vector3.one;

            TweenPosition rotAnim = TweenPosition.Begin(menuRotObject, AnimationTime, Vector3.zero);
            rotAnim.eventReceiver = gameObject;
            rotAnim.callWhenFinished = "finishMemoriaMenuInAnim";

            isPlayingMenuRotateAnim = true;

            // Stocks use options 13 and 14 only.
            for (int i = (int)UseSelect.ScripShop; i <= (int)UseSelect.ScripCancel; i++)
            {
                QuickMenuItem[i].startInAnimation();
            }

            TweenPosition tweenIcon = TweenPosition.Begin(scripIconRoot, AnimationTime, Vector3.zero);
            tweenIcon.method = UITweener.Method.EaseInOut;

            CharacterSet.SetActive(false);
            ItemSet.SetActive(false);
            ScripSet.SetActive(true);
            gameObject.SetActive(true);
            gameObject.transform.localPosition = new Vector3(0, 0, -500f);
        }
    }

    // メニューの終了
    public void closeMenu()
    {
        // Deactivating the object hides the menu and stops Update. The targets and selectItemType
        // keep their values until the next dispMenu.
        gameObject.SetActive(false);
    }

    // ウインドウが起動中かどうか
    public bool isEnableWindow()
    {
        // True while the menu shows, including during its open and close animations, because
        // closeMenu runs only after the close finishes.
        return gameObject.activeSelf;
    }

    // 閉じる処理内で選択肢によって行う挙動を選択するための関数（本体がある画面を構築する処理）
    private void selectShortcutFunc(UseSelect sel)
    {
        // Runs from Update once the close animation ends. Screen changes pass the target through
        // static fields on Menu_PartyScript, then ask MainMenuScript.changeBodyMenu to load the
        // body menu and call the named setup method. The sell and cancel options do nothing here:
        // selling is done by the dialog callback, and cancelling only closes the menu.
        switch (sel)
        {
            // メモリアメニューアイテム
            case UseSelect.Fusion:
                // 画面遷移

                Menu_PartyScript.FusionTarget = TargetCharacter;
                // レシピリストがnullだったら作成してやる
                if (Menu_PartyScript.FusionRecipeList == null)
                {
                    // The shared recipe list is created if missing, then reset to a single recipe
                    // with Id 9999999, so SelectRecipeIndex 0 selects it.
                    Menu_PartyScript.FusionRecipeList = new List<m_recipe_fusion>();
                }
                Menu_PartyScript.FusionRecipeList.Clear();
                m_recipe_fusion recipe = new m_recipe_fusion();
                recipe.Id = 9999999;
                recipe.Title = "レベルアップ";// 参照データ用なので編集しないように
                Menu_PartyScript.FusionRecipeList.Add(recipe);
                // 選択だけして閉じるので0を入れとく
                Menu_PartyScript.SelectRecipeIndex = 0;
                Menu_PartyScript.MatInitFlag = false;

                // レベルアップ合成へ遷移する
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setExFusionMenu", null, false, true);

                // In this case nowMenuType is set after changeBodyMenu, while OverFusion, PlusUp
                // and PremiumSkill set it before.
                MenuCommon.nowMenuType = MenuCommon.MenuType.FusionDetail;
                break;
            case UseSelect.ExFusion:
                Menu_PartyScript.FusionTarget = TargetCharacter;
                // ExFusion and JobSkill set only FusionTarget and leave nowMenuType and
                // MatInitFlag untouched.
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setFusionRecipeList", null, false, true);
                break;
            case UseSelect.OverFusion:
                Menu_PartyScript.FusionTarget = TargetCharacter;
                // 初期化前に画面開く
                Menu_PartyScript.MatInitFlag = false;
                MenuCommon.nowMenuType = MenuCommon.MenuType.OverFusionMain;
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setOverFusionMenu", null, false, true);
                break;
            case UseSelect.PlusUp:
                Menu_PartyScript.FusionTarget = TargetCharacter;
                // 初期化前に画面開く
                Menu_PartyScript.MatInitFlag = false;
                MenuCommon.nowMenuType = MenuCommon.MenuType.PlusFusionMain;
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setPlusFusionMenu", null, false, true);
                break;
            case UseSelect.SellMemoria:
                // ダイアログ
                break;
            case UseSelect.PremiumSkill:
                Menu_PartyScript.FusionTarget = TargetCharacter;
                MenuCommon.nowMenuType = MenuCommon.MenuType.PremiumSkillFusionMain;
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setPremiumSkillFusionMenu", null, false, true);
                break;
            case UseSelect.JobSkill:
                Menu_PartyScript.FusionTarget = TargetCharacter;
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSkillFusionRecipeList", null, false, true);
                break;
            case UseSelect.MemoriaCancel:
                // ここには来ない
                break;

            // アイテムメニューアイテム
            case UseSelect.Alchemy:
                // AlchemyTargetStock takes TargetStock, which the item overload of dispMenu has
                // cleared.
                Menu_PartyScript.AlchemyTarget = TargetItem;
                Menu_PartyScript.AlchemyTargetStock = TargetStock;

                // レシピリストがnullだったら作成してやる
                if (Menu_PartyScript.AlchemyRecipeList == null)
                {
                    Menu_PartyScript.AlchemyRecipeList = new List<m_recipe_alchemy>();
                }
                Menu_PartyScript.AlchemyRecipeList.Clear();
                m_recipe_alchemy alchemyRecipe = new m_recipe_alchemy();
                alchemyRecipe.Id = 9999999;
                alchemyRecipe.Title = "レベルアップ";// 参照データ用なので編集しないように
                Menu_PartyScript.AlchemyRecipeList.Add(alchemyRecipe);
                // 選択だけして閉じるので0を入れとく
                Menu_PartyScript.SelectRecipeIndex = 0;
                Menu_PartyScript.MatInitFlag = false;

                // レベルアップ合成へ遷移する
                MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setAlchemyMenu", null, false, true);

                break;
            case UseSelect.ExAlchemy:
                Menu_PartyScript.AlchemyTarget = TargetItem;
                Menu_PartyScript.AlchemyTargetStock = TargetStock;

                // The recipe screen is picked by which target is set; with neither set, no screen
                // change happens.
                if (Menu_PartyScript.AlchemyTarget != null)
                {
                    MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setAlchemyRecipeMenu", null, false, true);
                }
                else if(Menu_PartyScript.AlchemyTargetStock != null)
                {
                    MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setAlchemyRecipeMenu_Stock", null, false, true);
                }

                break;
            case UseSelect.Use:
                // Item use opens a window for TargetItem through the main menu's component instead
                // of changing the body menu.
                MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().ItemUseWindowObject.dispWindow(TargetItem);
                break;
            case UseSelect.SellItem:
                // ダイアログ
                break;
            case UseSelect.ItemCancel:
                // ここには来ない
                break;

            // ストックメニューアイテム
            case UseSelect.ScripShop:

                // 商品一覧画面へ
                // パラメータをオブジェクト化
                Menu_ScripShop.CategoryTabSet param = new Menu_ScripShop.CategoryTabSet();
                // The shop opens on the stock's trade category at tab 0. The ScripShop option only
                // shows when that category isn't -1.
                param.category = TargetStock.getStockData().TradeCategory;
                param.tab_id = 0;

                MainMenuScript.changeBodyMenu("Menu_ScripShop", Menu_ScripShop.MenuScripShopObject, "getCatalog", param, false, true);

                break;
            case UseSelect.ScripCancel:
                // ここには来ない
                break;
        }
    }


    // メモリアを返却する
    void execCharacterSell()
    {
        // Called by the yes/no dialog through its method name. It records SellMemoria, whose
        // selectShortcutFunc case does nothing, and starts the close. It then gives the list
        // screen's execCharacterSell a one-element SellIDList holding this unit's Id.
        selectItemType = UseSelect.SellMemoria;
        setOutAnimation();

        if (Menu_ItemListScript.SellIDList == null)
        {
            Menu_ItemListScript.SellIDList = new List<string>();
        }
        // The shared list is cleared first so only this one Id is sold.
        Menu_ItemListScript.SellIDList.Clear();
        Menu_ItemListScript.SellIDList.Add(TargetCharacter.Id);
        Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().execCharacterSell();
    }

    // アイテムを返却する
    void execItemSell()
    {
        // Works like execCharacterSell, but with the item's Id and the list screen's execItemSell.
        selectItemType = UseSelect.SellItem;
        setOutAnimation();

        if (Menu_ItemListScript.SellIDList == null)
        {
            Menu_ItemListScript.SellIDList = new List<string>();
        }
        Menu_ItemListScript.SellIDList.Clear();
        Menu_ItemListScript.SellIDList.Add(TargetItem.Id);
        Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().execItemSell();
    }

    // メモリアレベルアップ合成を候補
    private void selectMemoria_LevelUp()
    {
        // Every select handler ignores taps while the spin runs, both while opening and after
        // setOutAnimation starts the close, so a second tap can't overwrite the first choice.
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.Fusion;
            setOutAnimation();
        }
    }

    // メモリアEx合成を候補
    private void selectMemoria_ExFusion()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.ExFusion;
            setOutAnimation();
        }
    }

    // サポメ合成を候補
    private void selectMemoria_OverFusion()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.OverFusion;
            setOutAnimation();
        }
    }

    // メモリアレンジアップボタン
    private void selectMemoria_PlusUp()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.PlusUp;
            setOutAnimation();
        }
    }

    // キャラクター返却
    private void selectMemoria_Sell()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            // 返却時のセリフ内容を変更する 値算出
            Menu_PartyScript.SellPrice = MenuCommon.CalcSellPrice_Character(TargetCharacter);
            Menu_PartyScript.SellPoint = MenuCommon.CalcSellPoint_Character(TargetCharacter);

            string name = TargetCharacter.getName();
            string text = string.Empty;
            // 返したら両方もらえる
            if((Menu_PartyScript.SellPrice > 0) && (Menu_PartyScript.SellPoint > 0))
            {
                text = System.String.Format(MenuCommon.WindowTextDataDict[48], name, Menu_PartyScript.SellPrice, Menu_PartyScript.SellPoint);
            }
            // ポイントだけもらえる
            else if(Menu_PartyScript.SellPoint > 0)
            {
                text = System.String.Format(MenuCommon.WindowTextDataDict[47], name, Menu_PartyScript.SellPoint);
            }
            // 金額だけもらえる
            else
            {
                text = System.String.Format(MenuCommon.WindowTextDataDict[46], name, Menu_PartyScript.SellPrice);
            }

            // プレミアムなら警告の文章をセットにして返す
            MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,
                text,
                Vector2.zero,
                gameObject,
                "execCharacterSell",
                "はい",
                null,
                null,
                "いいえ",
                TargetCharacter.getUnitData().IsPremium,
                "プレミアムメモリアを返喚する");
        }
    }

    // プレミアムスキル習得を候補
    private void selectMemoria_PremiumSkill()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.PremiumSkill;
            setOutAnimation();
        }
    }

    // ジョブスキル習得を候補
    private void selectMemoria_JobSkill()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.JobSkill;
            setOutAnimation();
        }
    }

    // メモリアキャンセルを候補
    private void selectMemoria_Cancel()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.MemoriaCancel;
            setOutAnimation();
        }
    }

    // アイテム錬金術を候補
    private void selectItem_Alchemy()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.Alchemy;
            setOutAnimation();
        }
    }

    // Ex錬金術を候補
    private void selectItem_ExAlchemy()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.ExAlchemy;
            setOutAnimation();
        }
    }

    // アイテム使用を候補
    private void selectItem_Use()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.Use;
            setOutAnimation();
        }
    }

    // アイテム返却を候補
    private void selectItem_Sell()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            // 返却時のセリフ内容を変更する 値算出
            Menu_PartyScript.SellPrice = MenuCommon.CalcSellPrice_Item(TargetItem);

            // 選択し売却確認の警告をだす
            MainMenuScript.dispMenuWindow(
                MenuCommon.WindowType.YES_NO,
                System.String.Format(MenuCommon.WindowTextDataDict[50], TargetItem.getItemName(), Menu_PartyScript.SellPrice), 
                Vector2.zero, 
                gameObject,
                "execItemSell",
                "はい", 
                null, 
                null,
                "いいえ",
                TargetItem.isTreasure(),
                "レアアイテムを返喚する");
        }
    }

    // アイテムキャンセルを候補
    private void selectItem_Cancel()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.ItemCancel;
            setOutAnimation();
        }
    }

    // スクリップショップを候補
    private void selectScrip_ScripShop()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.ScripShop;
            setOutAnimation();
        }
    }

    // スクリップキャンセルを候補
    private void selectScrip_Cancel()
    {
        if (!isPlayingMenuRotateAnim)
        {
            SoundDrv.PlaySe("se1001");
            selectItemType = UseSelect.ScripCancel;
            setOutAnimation();
        }
    }

    // 開いているクイックメニューをキャンセル選択する
    public void cancelQuickMenu()
    {
        // Cancels through the same path as tapping the cancel option. An item or a stock both take
        // selectItem_Cancel, which records ItemCancel; in every case selectShortcutFunc does
        // nothing and the menu simply closes.
        if (!isPlayingMenuRotateAnim)
        {
            if (TargetCharacter != null)
            {
                selectMemoria_Cancel();
            }
            else if (TargetItem != null || TargetStock != null)
            {
                selectItem_Cancel();
            }
        }
    }

    // 閉じるアニメーションの開始
    private void setOutAnimation()
    {
        // Both flags are raised together: waitingCloseAnimFinish makes Update poll, and
        // isPlayingMenuRotateAnim blocks further taps until finishMemoriaMenuOutAnim clears it.
        waitingCloseAnimFinish = true;
        isPlayingMenuRotateAnim = true;

        // テンプレートアニメーション
        if (menuRotObject != null)
        {
            Destroy(menuRotObject);
            menuRotObject = null;
        }
        menuRotObject = new GameObject();
        menuRotObject.transform.localPosition = Vector3.zero;
        menuRotObject.transform.localRotation = Quaternion.identity;
        menuRotObject.transform.localScale = Vector3.one;

        // The reverse spin: z tweens from 0 to IconRotate, so with the default of 180 the sets
        // turn out to 180 degrees.
        TweenPosition rotAnim = TweenPosition.Begin(menuRotObject, AnimationTime, new Vector3(0,0,IconRotate));
        rotAnim.eventReceiver = gameObject;
        rotAnim.callWhenFinished = "finishMemoriaMenuOutAnim";

        // The layout is chosen by which set is active, matching the one dispMenu turned on.
        if (CharacterSet.activeSelf)
        {
            for(int i = (int)UseSelect.Fusion; i <= (int)UseSelect.MemoriaCancel; i++)
            {
                QuickMenuItem[i].startOutAnimation();
            }

            // The root tweens from the center back to the entry's screen position. That position
            // is recomputed at close time, so the icon returns to where the entry is now.
            Vector3 screenPos = Menu_ItemListScript.getCamera().WorldToScreenPoint(listObject.transform.position);
            screenPos = new Vector3((screenPos.x - Menu_ItemListScript.getCamera().pixelWidth / 2) * GameResData.cameraOrthographicSize,
                                    (screenPos.y - Menu_ItemListScript.getCamera().pixelHeight / 2) * GameResData.cameraOrthographicSize,
                                    -10f);

            TweenPosition tweenIcon = TweenPosition.Begin(memoriaIconRoot, AnimationTime, screenPos);
            tweenIcon.method = UITweener.Method.EaseInOut;
        }
        else if (ItemSet.activeSelf)
        {
            for (int i = (int)UseSelect.Alchemy; i <= (int)UseSelect.ItemCancel; i++)
            {
                QuickMenuItem[i].startOutAnimation();
            }

            // Item and stock layouts return to the ItemIcon child, as in their dispMenu overloads.
            Vector3 screenPos = Menu_ItemListScript.getCamera().WorldToScreenPoint(listObject.transform.Find("ItemIcon").position);
            screenPos = new Vector3((screenPos.x - Menu_ItemListScript.getCamera().pixelWidth / 2) * GameResData.cameraOrthographicSize,
                                    (screenPos.y - Menu_ItemListScript.getCamera().pixelHeight / 2) * GameResData.cameraOrthographicSize,
                                    -10f);

            TweenPosition tweenIcon = TweenPosition.Begin(itemIconRoot, AnimationTime, screenPos);
            tweenIcon.method = UITweener.Method.EaseInOut;
        }
        else if (ScripSet.activeSelf)
        {
            for (int i = (int)UseSelect.ScripShop; i <= (int)UseSelect.ScripCancel; i++)
            {
                QuickMenuItem[i].startOutAnimation();
            }

            Vector3 screenPos = Menu_ItemListScript.getCamera().WorldToScreenPoint(listObject.transform.Find("ItemIcon").position);
            screenPos = new Vector3((screenPos.x - Menu_ItemListScript.getCamera().pixelWidth / 2) * GameResData.cameraOrthographicSize,
                                    (screenPos.y - Menu_ItemListScript.getCamera().pixelHeight / 2) * GameResData.cameraOrthographicSize,
                                    -10f);

            TweenPosition tweenIcon = TweenPosition.Begin(scripIconRoot, AnimationTime, screenPos);
            tweenIcon.method = UITweener.Method.EaseInOut;
        }
    }

    // 回転アニメの終了
    void finishMemoriaMenuInAnim()
    {
        // Clears the spin flag so taps are accepted again, and sets each set's local rotation to
        // identity, removing whatever angle Update last copied.
        isPlayingMenuRotateAnim = false;
        CharacterSet.transform.localRotation = Quaternion.identity;
        ItemSet.transform.localRotation = Quaternion.identity;
        ScripSet.transform.localRotation = Quaternion.identity;
    }

    // 回転アニメの終了
    void finishMemoriaMenuOutAnim()
    {
        // Does the same reset as the in callback. Clearing the flag here is what lets Update's
        // close wait reach isFinished and run the chosen action.
        isPlayingMenuRotateAnim = false;
        CharacterSet.transform.localRotation = Quaternion.identity;
        ItemSet.transform.localRotation = Quaternion.identity;
        ScripSet.transform.localRotation = Quaternion.identity;
    }
}

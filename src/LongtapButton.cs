/*
 * Counts LateUpdate calls while pressed and, once the count reaches longtapFrame, runs one action.
 * If target and functionName are set it sends that message; otherwise it opens the slot equip
 * menu, item detail or stock detail, depending on catalogItem. Releasing or dragging far enough
 * resets the count. isEnabled is static, so a long press on a character turns off long presses for
 * every instance until Awake, OnEnable or Initialize sets it again.
 */
using UnityEngine;
using Global = Database;

public class LongtapButton : MonoBehaviour {
    protected bool isPressing = false;
    protected int tapCounter = 0;
    public int longtapFrame = 30;

    protected static bool isEnabled = false;

    public GameObject target;
    public string functionName;
    public CatalogItemOption catalogItem;
    public bool isLeader;

    public float touchCancellDistance = 10.0f;

    void Awake()
    {
        LongtapButton.isEnabled = true;
    }

    void LateUpdate()
    {
        if (MainMenuScript.IsTutorial == false && LongtapButton.isEnabled)
        {
            if (isPressing)
            {
                tapCounter++;
                Utility.Log("press count up");
                // The action is held back while the menu input mask is active, even after the
                // count is reached.
                if (tapCounter >= longtapFrame && !MainMenuScript.MenuInputMaskAlpha.activeSelf)
                {
                    // The choice order is character status first, then item data, then stock data.
                    if (target == null || functionName == null)
                    {
                        if (catalogItem.CharacterStatus != null)
                        {
                            this.toSlotEquip();
                        }
                        else if (catalogItem.ItemData != null)
                        {
                            SoundDrv.PlaySe("se1001");
                            MainMenuScript.dispItemDetailWindow(catalogItem.ItemData, gameObject, true, true, true);
                        }
                        else if (catalogItem.StockData != null)
                        {
                            SoundDrv.PlaySe("se1001");
                            MainMenuScript.dispItemDetailWindow(catalogItem.StockData);
                        }
                    }
                    else
                    {
                        target.SendMessage(functionName);
                    }
                    // Clearing the count and the press flag stops the action from firing again on
                    // the next frame while the press continues.
                    tapCounter = 0;
                    isPressing = false;

                    try
                    {
                        // After a character long press, the shared flag and this catalog item's
                        // button message and collider are all turned off. The item then takes no
                        // input until Initialize turns them back on.
                        if (catalogItem.CharacterStatus != null)
                        {
                            LongtapButton.isEnabled = false;
                            catalogItem.gameObject.GetComponent<UIButtonMessage>().enabled = false;
                            catalogItem.gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    catch (UnityException)
                    {
                    }
                }
            }
            else
            {
                tapCounter = 0;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        isPressing = isPressed;
    }

    void OnDrag(Vector2 delta)
    {
        // Each drag event's delta is checked on its own against touchCancellDistance.
        if (delta.magnitude >= this.touchCancellDistance)
        {
            Utility.Log("move dist:" + delta.magnitude);
            tapCounter = 0;
            isPressing = false;
        }
    }

    /// <summary>
    /// Resets the press state and re-enables long presses for all instances. For a character item,
    /// it also re-enables the button message and collider when present.
    /// </summary>
    public void Initialize()
    {
        this.tapCounter = 0;
        LongtapButton.isEnabled = true;
        this.isPressing = false;

        if (this.catalogItem != null && this.catalogItem.CharacterStatus != null)
        {
            var buttonMessage = this.catalogItem.gameObject.GetComponent<UIButtonMessage>();
            if (buttonMessage != null)
            {
                buttonMessage.enabled = true;
            }
            var boxCollider = this.catalogItem.gameObject.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = true;
            }
        }
    }

    void OnEnable()
    {
        this.Initialize();
    }

    public void toSlotEquip()
    {
        SoundDrv.PlaySe("se1001");
        // LongtapIndex falls back to 0 when this object has no MenuItemUtility.
        Menu_PartyScript.LongtapIndex = 0;

        MenuItemUtility itemUtil = GetComponent<MenuItemUtility>();
        if (itemUtil != null)
        {
            Menu_PartyScript.LongtapIndex = itemUtil.id;
        }
        // For a leader button, SkipLeaderReopen is set and the leader setting window is closed
        // before switching to the party menu.
        if (isLeader)
        {
            Menu_PartyScript.SkipLeaderReopen = true;
            MainMenuScript.closeLeaderSettingWindow(false);
        }
        MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", catalogItem.CharacterStatus, false, true);
    }
}

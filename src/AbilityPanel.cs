/*
 * Drives one ability slot panel. It shows the ability chosen by the current memento type for a
 * player, plays the frame and icon entrance clips, and tracks their progress in mOpenAnimStat.
 * Start sets Initialize. SetPanelIn begins an entrance, moving to Start on its first call and to
 * In afterwards, and Update waits for the frame clip to end before settling in None.
 * UpdateSetPanel jumps straight to None, which IsIn reports, while the premium and back-icon calls
 * use the id stored by Initialize.
 */
using UnityEngine;

public class AbilityPanel : MonoBehaviour
{
    private const int c_openPanelWait = 90;

    public GameObject gobjAbilityOpen;  // いつもは出てるスロット(受付)
    public GameObject gobjAbilitySet;   // さすときにでるスロット
    public GameObject gobjBackIcon;
    public UISprite sprOpenIcon;
    public UISprite sprOpenFrame;
    public enum ePanelOpenStat
    {
        None = 0,
        In,
        Start,
        Initialize,
        Max,
    }
    /// <summary>
    /// Entrance progress: Initialize until the first SetPanelIn, then Start or In while the frame
    /// clip runs, then None once Update sees it stop or UpdateSetPanel runs.
    /// </summary>
    private ePanelOpenStat mOpenAnimStat;

    public GameObject gobjOpenAnime;
    public GameObject gobjFrame;
    public GameObject gobjIcon;
    public UISprite sprPanel;
    public UISprite sprIcon;
    public UISprite sprFrame;
    public UILabel labelName;
    public GameObject gobjActiveEffect;
    public GameObject gobjPremiumAnime;
    public UILabel gobjPremiumText;

    public GameObject gobjAttrCharaController;

    private int mId;

    public void Initialize(int id)
    {
        // The stored player index is read later by UpdatePremiumSkillName, SetPremiumPanel and
        // SetBackMemento; the premium name is written only when that player's premium data is
        // enabled.
        mId = id;
        if(GameResData.player[id].premiumData.enable)
        {
            this.gobjPremiumText.text = GameResData.player[id].premiumData.name;
        }
        this.gobjPremiumAnime.SetActive(false);
    }

    public bool IsSet()
    {
        return (this.gobjAbilityOpen.activeSelf || this.gobjIcon.activeSelf);
    }

    public void UpdatePremiumSkillName()
    {
        this.gobjPremiumText.text = GameResData.player[mId].premiumData.name;
    }

    // Use this for initialization
    void Start()
    {
        // Hides every part of the panel and enters Initialize, so the next SetPanelIn counts as
        // the first entrance; both icon sprites use the item atlas.
        this.gobjAbilityOpen.SetActive(false);
        this.gobjActiveEffect.SetActive(false);

        this.sprIcon.atlas = AssetLoader.GetItemAtlas();
        this.sprOpenIcon.atlas = AssetLoader.GetItemAtlas();
        this.gobjFrame.SetActive(false);
        this.mOpenAnimStat = ePanelOpenStat.Initialize;
        this.gobjOpenAnime.SetActive(false);
        this.gobjIcon.SetActive(false);
        this.gobjPremiumAnime.SetActive(false);
    }

    public bool IsPlaying()
    {
        return (gobjFrame.GetComponent<Animation>().isPlaying);
    }


    public void PanelReset()
    {
        this.gobjAbilityOpen.SetActive(false);
        this.gobjActiveEffect.SetActive(false);
        // Only a settled panel (None) has its clips stopped and icon hidden; during an entrance
        // the slot and effect are hidden but the clips are left for Update to finish.
        if (this.mOpenAnimStat != ePanelOpenStat.None)
        {
            return;
        }
        gobjFrame.GetComponent<Animation>().Stop();
        gobjIcon.GetComponent<Animation>().Stop();

        this.gobjIcon.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // In: once the frame clip ends, the panel stays up with the suggestion effect when the
        // attribute controller reports this id active; otherwise frame and icon are hidden.
        if (this.mOpenAnimStat == ePanelOpenStat.In)
        {
            // While the frame is inactive the state stays unchanged and the wait continues.
            if (gobjFrame.activeSelf)
            {
                if (!gobjFrame.GetComponent<Animation>().isPlaying)
                {
                    this.mOpenAnimStat = ePanelOpenStat.None;
                    gobjFrame.GetComponent<Animation>().Stop();
                    gobjIcon.GetComponent<Animation>().Stop();

                    if (this.gobjAttrCharaController.GetComponent<AttrCharaController>().IsActive(mId))
                    {
                        this.gobjActiveEffect.SetActive(true);
                        this.gobjActiveEffect.GetComponentInChildren<Animation>().Play("Pic_SlotSuggest");
                    }
                    else
                    {
                        gobjFrame.SetActive(false);
                        this.gobjIcon.SetActive(false);
                    }
                }
            }
        }

        // Start, the first entrance: after the frame clip ends only the icon is hidden, the frame
        // stays shown, and the panel settles in None.
        if (this.mOpenAnimStat == ePanelOpenStat.Start)
        {
            if (gobjFrame.activeSelf)
            {
                if (!gobjFrame.GetComponent<Animation>().isPlaying)
                {
                    gobjFrame.GetComponent<Animation>().Stop();
                    gobjIcon.GetComponent<Animation>().Stop();

                    this.gobjIcon.SetActive(false);
                    this.mOpenAnimStat = ePanelOpenStat.None;
                }
            }
        }
    }

    /// <summary>
    /// 結成画面遷移
    /// </summary>
    public void SetPanelIn(int id, bool isStart = false)
    {
        // Restarts both entrance clips and hides the always-shown slot; Update finishes the
        // sequence.
        gobjFrame.SetActive(true);
        gobjFrame.GetComponent<Animation>().Play("AbiFrame_IN");

        this.gobjIcon.SetActive(true);
        this.gobjIcon.GetComponent<Animation>().Play("AbiIcon_IN");

        this.gobjAbilityOpen.SetActive(false);
        this.gobjActiveEffect.SetActive(false);
        int type = (int)QuestResData.memento.type;

        GameResData.CharaAbilityData data = GameResData.player[id].abilityData[type];
        this.labelName.text = data.data.name;
        float x;
        // Names of nine or more characters are squeezed by 2 per extra character: 12 characters
        // give x = 30 - (12 - 8) * 2 = 22, while eight or fewer keep 30.
        if (this.labelName.text.Length >= 9)
        {
            x = 30f - (this.labelName.text.Length - 8) * 2f;
            this.labelName.gameObject.transform.localScale = new Vector3(x, 30f, 1f);
        }
        else
        {
            this.labelName.gameObject.transform.localScale = new Vector3(30f, 30f, 1f);
        }

        // The panel backing shows only when the ability is ready.
        this.sprPanel.gameObject.SetActive(data.isReady);

        int dataId = data.data.masterId;
        this.sprIcon.spriteName = MenuCommon.GetIconSprName(4, dataId);
        // isStart suppresses the entrance sound.
        if (!isStart)
        {
            SoundDrv.PlaySe("se1010");
        }
        if (this.mOpenAnimStat == ePanelOpenStat.Initialize)
        {
            //初回はすぐ消す
            this.mOpenAnimStat = ePanelOpenStat.Start;
        }
        else
        {
            this.mOpenAnimStat = ePanelOpenStat.In;
        }
    }

    public void UpdateSetPanel(int id)
    {
        // Shows the always-shown slot and settles at once without waiting on a clip; the open
        // animation and suggestion effect appear only when the ability is ready.
        this.gobjAbilityOpen.SetActive(true);
        int type = (int)QuestResData.memento.type;
        this.mOpenAnimStat = ePanelOpenStat.None;

        // いつものスロットを変更する
        GameResData.CharaAbilityData data = GameResData.player[id].abilityData[type];
        gobjOpenAnime.SetActive(data.isReady);
        this.gobjActiveEffect.SetActive(data.isReady);
        int dataId = data.data.masterId;
        this.sprOpenIcon.spriteName = MenuCommon.GetIconSprName(4, dataId);
        if (data.isReady)
        {
            this.gobjActiveEffect.GetComponentInChildren<Animation>().Play("Pic_SlotSuggest");
        }
    }

    /// <summary>
    /// True once Update has finished an entrance or UpdateSetPanel has run.
    /// </summary>
    public bool IsIn()
    {
        return (this.mOpenAnimStat == ePanelOpenStat.None);
    }

    public void SetPremiumPanel()
    {
        // Players without enabled premium data never show the premium animation.
        if (GameResData.player[mId].premiumData.enable == false)
        {
            return;
        }
        this.gobjPremiumAnime.SetActive(true);
        this.gobjPremiumAnime.GetComponent<Animation>().Play();
    }

    public void SetBackMemento(int memento)
    {
        gobjBackIcon.GetComponent<AbilityPanelBack>().SetIcon(mId, memento);
    }
}

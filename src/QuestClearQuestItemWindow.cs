/*
 * Shows a single obtained item. Initialize records the parent, the mask, the original scale and
 * whether a grow-in effect is used. Set resets the scale, fills in the icon, atlas, labels, rarity
 * frame, bonus banner and grade icon, shows the mask and plays a sound. While active, Update grows
 * the window to full size and treats Escape as a confirm. Confirms are ignored until the grow-in
 * has finished.
 */
using UnityEngine;

public class QuestClearQuestItemWindow : MonoBehaviour
{
	public GameObject gobjMaskObject;
	public GameObject gobjParentObject;
	public UISprite sprItemIcon;
	public UILabel textItemName;
	public UILabel textOptMsg;
	public UISprite sprItemFrame;
	public UISprite sprGrade;
	public GameObject gobjNextBtn;
	public GameObject gobjBonusBanner;
	public UILabel textItemNum;
	private bool isActive;
	private bool Effect = false;
	private Vector3 orgScale;
	private float effectScale;


	// Use this for initialization
	public void Initialize(GameObject sendMessageObject = null, GameObject maskObject = null, bool effect = false)
	{
		if (sendMessageObject != null) {
			gobjParentObject = sendMessageObject;
		}
		if (maskObject != null) {
			gobjMaskObject = maskObject;
		}
		float orgPosZ = this.gameObject.transform.localPosition.z;
		gobjNextBtn.GetComponent<UIButton>().isEnabled = true;
		// orgScale is the full size that the grow-in effect scales toward and that a confirm
		// restores.
		this.orgScale = this.gameObject.transform.localScale;
		this.gameObject.transform.localPosition = new Vector3(0f, 0f, orgPosZ);
		if (gobjMaskObject != null) {
			gobjMaskObject.transform.localPosition = new Vector3(0f, 0f, orgPosZ + 5f);
		}
		this.isActive = false;
		this.Effect = effect;
	}

	// Update is called once per frame
	void Update()
	{
		if (!this.isActive) {
			return;
		}
		// The window grows by 0.15 each frame, clamped at 1. Starting from 0 it reaches 0.9 after
		// six frames and full size on the seventh frame, since 1.05 is clamped to 1.
		if (this.Effect && this.effectScale < 1) {
			this.effectScale += 0.15f;
			if( 1 < this.effectScale) this.effectScale = 1;

			this.gameObject.transform.localScale = new Vector3( this.effectScale*this.orgScale.x, this.effectScale*this.orgScale.y, this.effectScale*this.orgScale.z);
		}

		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.pushConfirmButton ();
		}
	}

	public void Set(int itemType, int itemId, int option = 0, bool is_exclusive = false)
	{
		this.gameObject.SetActive (true);
		this.isActive = true;
		if (this.Effect) {
			// With the effect on, the window starts at zero scale. Without it, effectScale is 1,
			// so a confirm is accepted at once.
			this.effectScale = 0;
			this.gameObject.transform.localScale = new Vector3( this.effectScale, this.effectScale, this.effectScale);
		} else {
			this.effectScale = 1;
			this.gameObject.transform.localScale = this.orgScale;
		}

		if (textItemNum != null) {
			textItemNum.text = string.Empty;

			/// <summary>
			/// アイテム個数が1以下なら個数を表示しない
			/// </summary>
			if (option > 1) {
				textItemNum.gameObject.SetActive (true);
			} else {
				textItemNum.gameObject.SetActive (false);
			}
		}

		Utility.Log(itemType + " : " + itemId);

		// If either value is -1, the icon and labels are left as they were. The frame, banner and
		// grade are still updated with those values.
		if (itemType != -1 && itemId != -1)
		{
			sprItemIcon.spriteName = MenuCommon.GetIconSprName (itemType, itemId);
			this.sprItemIcon.atlas = Utility.GetItemAtlas (itemType);
			
			// Entries are name, option message and count text, in that order. Each one is written
			// only if it is non-empty and its label is active, so the name and message keep any
			// earlier text when the entry is missing.
			string[] itemTypeB = Utility.GetItemNameTypeB(itemType, itemId, option);
			if( itemTypeB != null) {
				if( 0 < itemTypeB.Length && !string.IsNullOrEmpty(itemTypeB[0]) && this.textItemName.gameObject.activeSelf)
					this.textItemName.text = itemTypeB[0];

				if( 1 < itemTypeB.Length && !string.IsNullOrEmpty(itemTypeB[1]) && this.textOptMsg.gameObject.activeSelf)
					this.textOptMsg.text = itemTypeB[1];

				if( this.textItemNum != null && 2 < itemTypeB.Length && !string.IsNullOrEmpty(itemTypeB[2]) && this.textItemNum.gameObject.activeSelf)
					this.textItemNum.text = itemTypeB[2];
			}
		}
		this.sprItemFrame.spriteName = MenuCommon.GetRarityFrameSprName(itemType, itemId);
		if (gobjBonusBanner != null) {
			gobjBonusBanner.SetActive (is_exclusive);
		}
		if (gobjMaskObject!= null && !gobjMaskObject.activeSelf) {
			gobjMaskObject.SetActive(true);
		}
		SoundDrv.PlaySe("se1004");
		// The button is enabled again because the previous confirm disabled it.
		gobjNextBtn.GetComponent<UIButton>().isEnabled = true;

		if (this.sprGrade != null) {
			string gradeName = Utility.GetGradeIconName( itemType, itemId);
			if(string.IsNullOrEmpty(gradeName)) {
				this.sprGrade.gameObject.SetActive(false);
			} else {
				this.sprGrade.gameObject.SetActive(true);
				this.sprGrade.spriteName = gradeName;
			}
		}
	}

	/// <summary>
	/// By default End only hides the mask. It does not clear isActive.
	/// </summary>
	public void End(bool myself = false)
	{
		if (gobjMaskObject != null) {
			gobjMaskObject.SetActive(false);
		}
		if (myself) {
			this.gameObject.SetActive (false);
		}
	}

	public void pushConfirmButton()
	{
		// A confirm does nothing while the grow-in effect is still running.
		if (this.effectScale < 1f) return;

		UIButton btn = gobjNextBtn.GetComponent<UIButton>();
		btn.isEnabled = false;
		this.isActive = false;
		this.gameObject.transform.localScale = orgScale;
		this.gobjParentObject.SendMessage("pushConfirmButton");
	}

}

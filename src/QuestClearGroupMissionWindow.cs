/*
 * Shows the reward popup for a cleared mission group. Initialize moves the window to the centre at
 * its current depth and places the mask 5 units further along z. Set fills in the group name, the
 * reward text and the icon, then shows the window and mask and plays a sound effect. A confirm,
 * from the button or from Escape while active, disables the button and forwards
 * "pushConfirmButton" to the parent object. The parent then calls End to hide the mask and the
 * window.
 */
using UnityEngine;

public class QuestClearGroupMissionWindow : MonoBehaviour {

	public GameObject gobjMaskObject;
	public GameObject gobjParentObject;
	public UILabel textGroupName;
	public UILabel textItemName;
	public UISprite rewardIcon;
	public GameObject gobjNextBtn;

	private bool isActive;

	// Use this for initialization
	public void Initialize(GameObject sendMessageObject = null, GameObject maskObject = null)
	{
		if (sendMessageObject != null) {
			gobjParentObject = sendMessageObject;
		}
		if (maskObject != null) {
			gobjMaskObject = maskObject;
		}
		float orgPosZ = this.gameObject.transform.localPosition.z;
		gobjNextBtn.GetComponent<UIButton>().isEnabled = true;
		this.gameObject.transform.localPosition = new Vector3(0f, 0f, orgPosZ);
		if (gobjMaskObject != null) {
			gobjMaskObject.transform.localPosition = new Vector3(0f, 0f, orgPosZ + 5f);
		}

		// Until Set is called, Update ignores Escape.
		this.isActive = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (!this.isActive) {
			return;
		}

		// Escape works as a confirm only between Set and the first confirm.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.pushConfirmButton ();
		}
	}

	public void Set( string group_name, Define.eItemType item_type, int item_id, int item_amount)
	{
		this.gameObject.SetActive (true);
		this.isActive = true;

		textGroupName.text = string.Format ("{0}の", group_name);

		// The reward text depends on the type: the name alone, the name then the amount, the
		// amount then the name, or the name, the amount and a counter suffix. Unknown types show a
		// fixed placeholder. For example, gil with amount 500 gives "500" followed by the item
		// name.
		switch (item_type) {
		case Define.eItemType.plate:
		case Define.eItemType.weapon:
		case Define.eItemType.ability:
		case Define.eItemType.material:
			textItemName.text = MenuCommon.GetItemName ((int)item_type, item_id);
			break;
		case Define.eItemType.element:
			textItemName.text = MenuCommon.GetItemName((int)item_type, item_id) + item_amount.ToString();
			break;
		case Define.eItemType.gil:
		case Define.eItemType.gem:
		case Define.eItemType.eP:
			textItemName.text = item_amount.ToString () + MenuCommon.GetItemName ((int)item_type, item_id);
			break;
		case Define.eItemType.mogNut:
			textItemName.text = MenuCommon.GetItemName ((int)item_type, item_id) + item_amount.ToString() + "個";
			break;
		case Define.eItemType.stock:
			textItemName.text = MenuCommon.GetItemName ((int)item_type, item_id) + item_amount.ToString() + "個";
			break;
		default:
			textItemName.text = "未定義";
			break;
		}

		// Element, gil, gem, eP, mogNut and unlisted types keep the atlas the sprite already had,
		// so only the sprite name changes for them.
		switch (item_type) {
		case Define.eItemType.plate:
			rewardIcon.atlas = AssetLoader.GetCharaAtlas();
			break;
		case Define.eItemType.weapon:
		case Define.eItemType.ability:
		case Define.eItemType.material:
		case Define.eItemType.stock:
			rewardIcon.atlas = AssetLoader.GetItemAtlas ();
			break;
		}

		rewardIcon.spriteName = MenuCommon.GetIconSprName ((int)item_type, item_id);
		// The mask is optional here and is only shown if one is assigned and hidden.
		if (gobjMaskObject != null && !gobjMaskObject.activeSelf) {
			gobjMaskObject.SetActive(true);
		}
		SoundDrv.PlaySe("se1004");
	}

	public void End()
	{
		gobjMaskObject.SetActive(false);
		this.gameObject.SetActive (false);
		this.isActive = false;
	}

	public void pushConfirmButton()
	{
		// Disabling the button and clearing isActive stops a second click or Escape from
		// forwarding the confirm again. The window stays visible until the parent calls End.
		gobjNextBtn.GetComponent<UIButton>().isEnabled = false;
		this.gobjParentObject.SendMessage("pushConfirmButton");
		this.isActive = false;
	}
}

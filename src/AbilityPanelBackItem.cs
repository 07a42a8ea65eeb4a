/*
 * Animates one memento icon chip: after an optional delay it slides in from the right, stays on
 * screen for a while, then slides back out and deactivates its GameObject. SetIcon loads the
 * sprites and the delay, and ReqStart shows the chip and places it to the right. MoveUpdate is not
 * a Unity Update method, so another script has to call it every frame to advance the phases. All
 * counters count 60-per-second frames, scaled from Time.deltaTime.
 */
using UnityEngine;

public class AbilityPanelBackItem : MonoBehaviour
{
	/// <summary>
	/// Distance moved per 60 fps frame; with the 15-frame move count a full slide covers 15 × 8 =
	/// 120 units.
	/// </summary>
	private const float c_moveSpeed = 8f;

	public UISprite gobjIcon;

	public UISprite gobjFrame;

	private bool mIsEnable;

	private float mDiapCnt;

	private float mMoveCnt;

	private float mTargetX;

	private float mReqCnt;

	private bool mIsSetOut;

	private void Start()
	{
		this.gobjIcon.atlas = AssetLoader.GetItemAtlas();
	}

	public void MoveUpdate()
	{
		Vector3 localPosition = base.gameObject.transform.localPosition;
		if (this.mIsSetOut)
		{
			localPosition.x += AbilityPanelBackItem.c_moveSpeed * (Time.deltaTime * 60f);
			base.gameObject.transform.localPosition = localPosition;
			this.mMoveCnt -= Time.deltaTime * 60f;
			if (this.mMoveCnt <= 0f)
			{
				base.gameObject.SetActive(false);
			}
		}
		else if (this.mReqCnt > 0f)
		{
			// Delay phase: once the count falls below zero, the chip is shown and the slide-in
			// starts on the next call.
			this.mReqCnt -= Time.deltaTime * 60f;
			if (this.mReqCnt < 0f)
			{
				this.ReqStart();
				this.mReqCnt = 0f;
			}
		}
		else
		{
			if (this.mMoveCnt > 0f)
			{
				localPosition.x -= AbilityPanelBackItem.c_moveSpeed * (Time.deltaTime * 60f);
				base.gameObject.transform.localPosition = localPosition;
				this.mMoveCnt -= Time.deltaTime * 60f;
			}
			else if (this.mDiapCnt > 0f)
			{
				// After the slide-in, 60 frames of display time count down, then the chip reports
				// itself disabled and starts a fresh 15-frame slide-out.
				this.mDiapCnt -= Time.deltaTime * 60f;
				if (this.mDiapCnt <= 0f)
				{
					this.mIsEnable = false;
					this.mIsSetOut = true;
					this.mDiapCnt = 0f;
					this.mMoveCnt = 15f;
				}
			}
		}
	}

	public bool IsEnable()
	{
		return this.mIsEnable;
	}

	public void SetIcon(int id, int mementoId, float setCnt)
	{
		GameResData.CharaAbilityData charaAbilityData = GameResData.player[id].abilityData[mementoId];
		int masterId = charaAbilityData.data.masterId;
		this.gobjIcon.spriteName = MenuCommon.GetIconSprName(4, masterId);
		this.gobjFrame.spriteName = "MementoFrame_" + mementoId.ToString();
		this.mReqCnt = setCnt;
		this.gobjIcon.gameObject.SetActive(false);
		this.gobjFrame.gameObject.SetActive(false);
		this.mIsEnable = false;
		this.mIsSetOut = false;
		// A delay of zero or less shows the chip at once instead of waiting for MoveUpdate.
		if (this.mReqCnt <= 0f)
		{
			this.ReqStart();
		}
	}

	private void ReqStart()
	{
		this.gobjIcon.gameObject.SetActive(true);
		this.gobjFrame.gameObject.SetActive(true);
		this.mDiapCnt = 60f;
		this.mMoveCnt = 15f;
		Vector3 localPosition = base.gameObject.transform.localPosition;
		// The chip starts 15 × 8 = 120 units right of the origin, so the slide-in ends at x = 0; y
		// is reset to 0.
		base.gameObject.transform.localPosition = new Vector3(this.mMoveCnt * AbilityPanelBackItem.c_moveSpeed, 0f, localPosition.z);
		this.mIsEnable = true;
	}
}

/*
 * Plays an opening screen that loads the "QuestMain" scene additively in the background while
 * party characters play their intro, then waits for a tap before moving into battle. Update does
 * nothing until the scene's fade object has finished fading in. It then starts the BGM once it is
 * loaded, begins the async load, and holds scene activation until loading reaches 0.9. After that,
 * a state machine steps through load, wait, input, end and fade, driven by the touch flag from
 * OnTouchLow and the flag from OnLoadFinish. The camera tween's finish callback runs battleStart,
 * which starts the game and hides every sceneObject entry.
 */
using UnityEngine;

public class MenuExaOpeningScript : MonoBehaviour
{
	public enum eMainStat
	{
		load,
		wait,
		input,
		end,
		fade,
		max
	}

	public GameObject gobjCharaController;

	public GameObject gobjFadeObject;

	private float mFadeAlpha;

	public GameObject gobjTapStartMsg;

	public GameObject uiCameraObject;

	private GameObject gobjSceneFade;

	private static AsyncOperation battleLoadOperation;

	public GameObject gobjExaFeverEffect;

	public GameObject gobjNowLoading;

	public GameObject[] sceneObject;

	private bool mIsLoadFinish;

	private bool mIsTouch;

	/// <summary>
	/// Counts frames after fade-in: the load starts on frame 2, and activation is not checked until
	/// the count reaches 10.
	/// </summary>
	private int startWait;

	private bool mIsPlayBgm;

	private MenuExaOpeningScript.eMainStat mMainStat;

	private void Awake()
	{
		Application.targetFrameRate = 60;
		this.gobjFadeObject.transform.localPosition = Vector3.zero;
		this.mFadeAlpha = 0f;
		QuestResData.resumeBattle = new ResumeData.BattleResume();
		this.gobjTapStartMsg.SetActive(false);
		if (GameResData.questData != null)
		{
			SoundLoader.LoadBgm(25);
			string name = "plusp_bgm025";
			QuestResData.bgm = name;
		}
		this.gobjExaFeverEffect.SetActive(false);
		if (Menu_ExaBattlia.feverDat.remTime > 0)
		{
			this.gobjExaFeverEffect.SetActive(true);
		}
		QuestSave.CreateSlotSummonList();
	}

	private void Start()
	{
		if (GameResData.exaData == null)
		{
			GameResData.exaData = new GameResData.ExaData();
		}
		this.startWait = 0;
	}

	private void Update()
	{
		if (this.gobjSceneFade == null)
		{
			// The lookup by name repeats each frame until the object exists, and the early return
			// keeps the rest of Update from running before then.
			this.gobjSceneFade = GameObject.Find("FadeObject_Color(Clone)");
			Utility.Log(this.gobjSceneFade);
			return;
		}
		if (!this.gobjSceneFade.GetComponent<FadeObject_Color>().isEndFadeIn)
		{
			return;
		}
		if (!this.mIsPlayBgm && SoundLoader.isBgmLoadEnd())
		{
			string name = "plusp_bgm025";
			SoundDrv.PlayBgm(name);
			this.mIsPlayBgm = true;
			Utility.Log("PlayBgm" + name);
		}
		if (this.startWait < 2)
		{
			this.startWait++;
			if (this.startWait == 2)
			{
				MenuExaOpeningScript.battleLoadOperation = Application.LoadLevelAdditiveAsync("QuestMain");
				// With activation held, Unity stops reporting progress at 0.9 until activation is
				// allowed.
				MenuExaOpeningScript.battleLoadOperation.allowSceneActivation = false;
			}
			return;
		}
		if (this.startWait < 10)
		{
			this.startWait++;
		}
		else if (!MenuExaOpeningScript.battleLoadOperation.allowSceneActivation)
		{
			if (MenuExaOpeningScript.battleLoadOperation.progress >= 0.9f)
			{
				// Once this is true, this branch is skipped on later frames and the state machine
				// below runs.
				MenuExaOpeningScript.battleLoadOperation.allowSceneActivation = true;
			}
			return;
		}
		if (this.gobjTapStartMsg.activeSelf)
		{
			this.gobjTapStartMsg.GetComponentInChildren<UILabel>().MarkAsChanged();
		}
		// Reading and clearing the flag here means each tap is used once. Taps that arrive during
		// the earlier returns stay latched until this point.
		bool flag = this.mIsTouch;
		this.mIsTouch = false;
		switch (this.mMainStat)
		{
		case MenuExaOpeningScript.eMainStat.load:
			if (this.mIsLoadFinish)
			{
				// A tap during load calls SetAll and moves to wait. Without a tap, the state waits
				// for IsCharaTextEnd.
				if (flag)
				{
					this.gobjCharaController.GetComponent<MenuQuestPartyCharacterController>().SetAll();
					this.mMainStat = MenuExaOpeningScript.eMainStat.wait;
				}
				if (this.IsCharaTextEnd())
				{
					this.mMainStat = MenuExaOpeningScript.eMainStat.input;
				}
			}
			break;
		case MenuExaOpeningScript.eMainStat.wait:
			if (this.IsCharaTextEnd())
			{
				this.mMainStat = MenuExaOpeningScript.eMainStat.input;
			}
			break;
		case MenuExaOpeningScript.eMainStat.input:
			if (this.mIsLoadFinish)
			{
				// The start prompt appears only once loading has finished, even in the input
				// state.
				if (!this.gobjTapStartMsg.activeSelf)
				{
					this.gobjTapStartMsg.SetActive(true);
				}
				if (flag)
				{
					this.gotoBattleAnimation();
					this.gobjTapStartMsg.SetActive(false);
					this.mMainStat = MenuExaOpeningScript.eMainStat.end;
					SoundDrv.PlaySe("se1034");
				}
			}
			break;
		case MenuExaOpeningScript.eMainStat.end:
			if (this.gobjCharaController.GetComponent<MenuQuestPartyCharacterController>().IsAllEnd())
			{
				this.finishAnimation_MoveOutQuestStart();
				this.mMainStat = MenuExaOpeningScript.eMainStat.fade;
			}
			break;
		case MenuExaOpeningScript.eMainStat.fade:
			// At 0.03 per frame, alpha passes 1 on frame 34 (1.02) and is clamped, which is about
			// half a second at 60 fps.
			this.mFadeAlpha += 0.03f;
			if (this.mFadeAlpha >= 1f)
			{
				this.mFadeAlpha = 1f;
			}
			this.gobjFadeObject.GetComponentInChildren<UISlicedSprite>().alpha = this.mFadeAlpha;
			break;
		}
	}

	private bool IsCharaTextEnd()
	{
		bool flag = this.gobjCharaController.GetComponent<MenuQuestPartyCharacterController>().IsWait();
		return flag;
	}

	private void OnLoadFinish()
	{
		this.mIsLoadFinish = true;
		this.gobjNowLoading.GetComponentInChildren<Animation>().Play("Nowloading_Out");
		Utility.Log("LoadFinish");
	}

	private void gotoBattleAnimation()
	{
		this.gobjCharaController.GetComponent<MenuQuestPartyCharacterController>().SetOut();
	}

	private void finishAnimation_MoveOutQuestStart()
	{
		// Shrinks the camera's ortho size to 0 over 0.8 seconds. When it finishes, the tween calls
		// battleStart on this object by its method name.
		TweenOrthoSize tweenOrthoSize = TweenOrthoSize.Begin(this.uiCameraObject, 0.8f, 0f);
		tweenOrthoSize.method = UITweener.Method.EaseInOut;
		tweenOrthoSize.eventReceiver = base.gameObject;
		tweenOrthoSize.callWhenFinished = "battleStart";
	}

	private void battleStart()
	{
		// Needs an object named "Initialize" that has a QuestInitialize component.
		GameObject.Find("Initialize").GetComponent<QuestInitialize>().GameStart();
		for (int i = 0; i < this.sceneObject.Length; i++)
		{
			this.sceneObject[i].SetActive(false);
		}
	}

	private void OnTouchLow()
	{
		this.mIsTouch = true;
	}
}

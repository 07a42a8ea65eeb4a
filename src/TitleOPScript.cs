/*
 * Runs the title opening. Texts fade in one after another, and horizontal and vertical lines spawn
 * in turn on a timer. Update steps a state machine (mSetStat 0 to 3) that waits for the flag
 * text's colour tween, then starts the asset download through AssetLoadWindow and shows its gauge.
 * A load error opens an error window that retries on Escape. A Fire1 press after all texts have
 * started either enters the main menu (load finished) or hands the download to AssetLoadWindow's
 * own view and enters automatically once it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleOPScript : MonoBehaviour{

	public List<UILabel> texts;
	public float delay;

	private int textCount;
	private bool isDispEnd, isEntry;

	//1
	public GameObject lineH;
	public GameObject lineV;
	public float lineInterval;
	//2
	public GameObject gobjFlagText;
	public enum eLoadStat{
		end = 3,
	}
	private int mSetStat;
	//3
	public GameObject gobjGauge;
	public GameObject gobjGaugeBar;
	//4
	public GameObject gobjErrorWindow;

	private List<GameObject> lines;
	private int lineCount;

	void Awake() {
		foreach (UILabel text in this.texts) {
			// Texts start fully transparent so that their TweenColor fades can bring them in.
			text.color = new Color(0f, 0f, 0f, 0f);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SoundDrv.PlayBgm("plusp_bgm001");
		mSetStat = 0;
		this.gobjErrorWindow.transform.localPosition = Vector3.zero;
		this.gobjErrorWindow.SetActive(false);
	}

	private bool isWindowDisp;
	private bool isLoadingWait;

	void Start() {
		this.textCount = 0;
		this.isDispEnd = this.isEntry = false;
		this.StartDispText();

		//1
		this.lines = new List<GameObject>();
		this.lines.Add(this.lineH);
		this.lines.Add(this.lineV);
		this.lineCount = 0;
		// A zero interval falls back to one second between spawned lines.
		if (this.lineInterval == 0f) {
			this.lineInterval = 1f;
		}
		this.StartCoroutine("LineCreateUpdate");

		//3
		this.gobjGaugeBar.GetComponentInChildren<UISlider>().sliderValue = 0f;
		this.gobjGauge.SetActive(false);
	}

	//1
	private IEnumerator LineCreateUpdate() {
		while (true) {
			yield return new WaitForSeconds(lineInterval);
			GameObject inst = GameObject.Instantiate(lines[lineCount]) as GameObject;
			inst.transform.parent = lineH.transform.parent;
			if (lineCount == 0) {
				//H
				float rand = Random.Range(-400,400);
				inst.transform.localPosition = new Vector3(0f, rand, 5f);
			} else {
				//V
				float rand = Random.Range(-300,300);
				inst.transform.localPosition = new Vector3(rand, 0, 5f);
			}
			inst.transform.localScale = Vector3.one;
			inst.SetActive(true);
			lineCount++;
			if(lineCount >= 2) {
				lineCount = 0;
			}
		}
	}
	//4
	private void OnRetry() {
		SoundDrv.PlaySe("se1001");
		this.gobjErrorWindow.SetActive(false);
		AssetLoadWindow.SetRetry();
	}

	void Update() {
		if (this.isEntry) return;

		// While the error window is open, everything below is skipped; Escape hides the window and
		// asks AssetLoadWindow to retry.
		if (!this.gobjErrorWindow.activeSelf) {
			if (AssetLoadWindow.IsError()) {
				this.gobjErrorWindow.SetActive(true);
				return;
			}
		} else {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				this.OnRetry();
			}
			return;
		}

		// State 0 waits for the flag text's TweenColor to start, and state 1 waits for it to
		// finish and then starts the download. State 2 waits for AssetLoadWindow to go inactive
		// and then moves to 3, the end state.
		switch (this.mSetStat) {
		case 0:
			if (this.gobjFlagText.GetComponent<TweenColor>().enabled) {
				this.mSetStat = 1;
			}
			break;
		case 1:
			if (!this.gobjFlagText.GetComponent<TweenColor>().enabled) {
				this.gobjGauge.SetActive(true);
				this.gobjGauge.GetComponent<Animation>().Play("DLGauge_IN");
				AssetLoadWindow.LoadStart(0, false, 0, -2);
				this.mSetStat = 2;
			}
			break;
		case 2:
			if (!AssetLoadWindow.IsActive()) {
				this.mSetStat = 3;
				if (this.gobjGaugeBar.activeSelf) {
					if (!this.isWindowDisp) {
						this.gobjGaugeBar.GetComponentInChildren<UISlicedSprite>().color = new Color(1f, 0.7647059f, 0.11372549f, 1f);
					}
				}
			}
			break;
		}

		// Set by an early tap; from then on Update only waits for state 3 and then enters the main
		// menu without another tap.
		if (isLoadingWait) {
			if (this.mSetStat == (int)eLoadStat.end) {
				MenuCommon.Tutorial2.Progress += 1;
				MenuCommon.SaveTutorial();

				SeqList.MainMenu.EntryLoading();
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
				isEntry = true;
			}
			return;
		}

		if (this.gobjGauge.activeSelf) {
			GaugeUpdate();
		}
		if (Input.GetButtonDown("Fire1")){
			if (this.isDispEnd) {
				if (this.mSetStat == (int)eLoadStat.end) {
					MenuCommon.Tutorial2.Progress += 1;
					MenuCommon.SaveTutorial();

					SeqList.MainMenu.EntryLoading();
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					isEntry = true;
				} else {
					if (!isWindowDisp) {
						if (AssetLoadWindow.IsActive()) {
							AssetLoadWindow.SetView();
							this.gobjGauge.SetActive(false);
						}
						isWindowDisp = true;
						isLoadingWait = true;
						return;
					}
				}
			} else {
				if (false == GameResData.debugTutorialSkip) {
					return;
				}
				if (this.mSetStat == 0) {
					return;
				}
				// Debug skip: texts not yet started are started, and any still transparent replay
				// their tween, all with a 0.1 delay.
				delay = 0.1f;
				for (int i = 0; i < this.texts.Count; i++) {
					if(i >= this.textCount) {
						StartDispText();
					} else if ((this.texts[i] != null) && (this.texts[i].color == new Color(0f, 0f, 0f, 0f))) {
						TweenColor com = this.texts[i].GetComponent<TweenColor>();
						if (com != null) {
							com.delay = delay;
							com.Reset();
							com.Play(true);
						}
					}
				}
			}
		}
	}

	private void StartDispText() {
		if(this.isDispEnd) {
			return;
		}

		// Each call uses up one entry of texts. A null entry is skipped without a tween, and an
		// entry without a TweenColor passes on to the next entry recursively.
		if(this.texts[textCount] == null) {
			textCount++;
			return;
		}

		TweenColor com = this.texts[textCount].GetComponent<TweenColor>();
		this.textCount++;
		if (this.textCount >= this.texts.Count) {
			this.isDispEnd = true;
			Utility.Log("END");
		}
		if (com == null) {
			this.StartDispText();
			return;
		}
		com.delay = this.delay;
		com.enabled = true;
	}
	private void GaugeUpdate() {
		float downloadLen = AssetLoadWindow.GetDownloadLen();
		this.gobjGaugeBar.GetComponentInChildren<UISlider>().sliderValue = downloadLen;
	}
}

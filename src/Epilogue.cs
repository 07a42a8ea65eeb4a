/*
 * Scrolls an epilogue text up the screen and then fades in a closing label. A chain of coroutines
 * runs strictly in order. First it waits until characterParent reports loading finished, then
 * counts down startWait frames. Next it moves storyLabel up by scrollSpeed each frame until its
 * bottom edge passes endLine. It then counts down endWait frames and finally fades in
 * storyLastLabel while swapping skipSet for lastHit. endEpilogue hands off to main-menu loading
 * and acts only once, guarded by endScene.
 */
using System.Collections;

public class Epilogue : UnityEngine.MonoBehaviour
{
	public CharaMgr characterTemplate;

	public MenuQuestPartyCharacterController characterParent;

	public UILabel storyLabel;

	public UILabel storyLastLabel;

	public int startWait;

	public int endWait;

	public float scrollSpeed;

	public UnityEngine.GameObject startLine;

	public UnityEngine.GameObject endLine;

	public UnityEngine.GameObject finishLine;

	[UnityEngine.TextAreaAttribute(3, 10)]
	public string epilogueString;

	[UnityEngine.TextAreaAttribute(3, 5)]
	public string epilogueLastString;

	public UnityEngine.GameObject skipSet;

	public UnityEngine.GameObject lastHit;

	private int startWaitCount;

	private int endWaitCount;

	private float storyHeight;

	private bool endScene;

	/// <summary>
	/// The skip control is shown from the start; lastHit and the closing label stay hidden until
	/// lastFadeIn.
	/// </summary>
	private void Awake()
	{
		this.endScene = false;
		this.skipSet.SetActive(true);
		this.lastHit.SetActive(false);
		this.storyLastLabel.gameObject.SetActive(false);
		SoundDrv.PlayBgm("plusp_bgm001");
	}

	private void Start()
	{
		this.startWaitCount = this.startWait;
		this.endWaitCount = this.endWait;
		this.StartCoroutine("waitingCharacterLoad");
		this.storyLabel.text = this.epilogueString;
		// The rendered text height in local units, so updateScroll can find the label's bottom
		// edge as its y minus this value.
		this.storyHeight = this.storyLabel.relativeSize.y * this.storyLabel.transform.localScale.y;
		// Puts the top of the text at startLine's height and keeps its x and z.
		this.storyLabel.transform.localPosition = new UnityEngine.Vector3(this.storyLabel.transform.localPosition.x, this.startLine.transform.localPosition.y, this.storyLabel.transform.localPosition.z);
		this.storyLastLabel.text = this.epilogueLastString;
	}

	private IEnumerator waitingCharacterLoad()
	{
		while (!this.characterParent.IsLoadFinish())
		{
			yield return 0;
		}

		this.StartCoroutine("waitingStartCount");
		yield break;
	}

	private IEnumerator waitingStartCount()
	{
		// Counts frames, not seconds: each yield waits one frame, and a startWait of 0 or less
		// starts scrolling at once.
		while (this.startWaitCount > 0)
		{
			this.startWaitCount--;
			yield return 0;
		}

		this.StartCoroutine("updateScroll");
		yield break;
	}

	private IEnumerator updateScroll()
	{
		// Stops once the bottom edge rises to endLine. For example, with endLine at 200, height
		// 500, start y 0 and speed 2, the loop runs while y < 700, which is 350 frames.
		while (this.endLine.transform.localPosition.y > this.storyLabel.transform.localPosition.y - this.storyHeight)
		{
			UnityEngine.Vector3 upd_pos = this.storyLabel.transform.localPosition;
			upd_pos.y += this.scrollSpeed;
			this.storyLabel.transform.localPosition = upd_pos;
			yield return 0;
		}

		this.StartCoroutine("waitingLastCount");
		yield break;
	}

	private IEnumerator waitingLastCount()
	{
		while (this.endWaitCount > 0)
		{
			this.endWaitCount--;
			yield return 0;
		}

		this.StartCoroutine("lastFadeIn");
		yield break;
	}

	private IEnumerator lastFadeIn()
	{
		this.storyLastLabel.gameObject.SetActive(true);
		// Alpha is zeroed first so the one-second tween to full opacity starts from invisible.
		this.storyLastLabel.alpha = 0f;
		TweenAlpha.Begin(this.storyLastLabel.gameObject, 1f, 1f);
		this.skipSet.SetActive(false);
		this.lastHit.SetActive(true);
		yield break;
	}

	private void endEpilogue()
	{
		// endScene makes repeated calls start main-menu loading only once.
		if (!this.endScene)
		{
			this.endScene = true;
			SeqList.MainMenu.EntryLoading();
		}
	}
}

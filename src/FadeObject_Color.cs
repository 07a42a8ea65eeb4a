/*
 * Fades a sprite's material colour between transparent and opaque over a set time, using a small
 * state machine held in m_proc. StartFadeIn or StartFadeOut activates the children, resets the
 * timer from fadeSeconds and sets the state. Update then lowers the remaining time by frame time
 * and derives alpha from the remaining fraction until it reaches zero. Finishing a fade-in
 * deactivates the children and restores the default colour and duration. Finishing a fade-out
 * leaves the sprite opaque. Callers poll isEndFadeIn and isEndFadeOut to learn when a fade is
 * done.
 */
using UnityEngine;

public class FadeObject_Color : MonoBehaviour {
	// フェード処理
	public GameObject m_fadeSprite			= null;			// フェード用スプライト
	/// <summary>
	/// Duration used by the next Start call, where it is copied into the start and remaining
	/// counters.
	/// </summary>
	private float m_fadeSeconds				= 0.0f;			// フェード秒数
	/// <summary>
	/// Divisor that turns the remaining time into an alpha fraction.
	/// </summary>
	private float m_fadeSecondsStart		= 0.0f;			// フェードの開始時秒数
	private float m_defaultFadeSeconds		= 0.5f;			// デフォルトフェード時秒数
	private float m_fadeSecondsLeft			= 0.0f;			// フェードの残り時間
	private Color m_color					= new Color(0,0,0);	// フェード時色
	private Color m_defaultColor			= new Color(0,0,0);	// デフォルトのフェード時カラー
	/// <summary>
	/// When set, Update does nothing. Each end handler sets it, and each Start call clears it.
	/// </summary>
	private bool m_isStop					= false;		// 処理を止める
	private enum eProc{
		Nop,						// 動作してない
		FadeIn,						// フェードイン中
		FadeInHalt,					// フェードインで停止中
		FadeOut,					// フェードアウト中
		FadeOutHalt					// フェードアウトで停止中
	};
	private eProc m_proc			= eProc.Nop;
	
	/// <summary>
	/// フェード秒数取得･設定
	/// setにフェードにかかる秒数を入れてください
	/// FadeInOut開始時に参照される
	/// </summary>
	/// <value>フェード秒</value>
	public float fadeSeconds{
		set{
			m_fadeSeconds = value;
		}
		get{
			return m_fadeSeconds;
		}
	}
	/// <summary>
	/// フェード秒デフォルト値
	/// </summary>
	public float defaultFadeSeconds{
		set{
			m_defaultFadeSeconds = value;
		}
		get{
			return m_defaultFadeSeconds;
		}
	}
	/// <summary>
	/// フェードが残り何秒かを取得
	/// </summary>
	/// <value>残存秒数</value>
	public float fadeSecondsLeft{
		get{
			return m_fadeSecondsLeft;
		}
	}
	
	/// <summary>
	/// スプライトのフェード時カラーを取得･設定
	/// setにフェード時の色を入れてください
	/// フェード色はFadeInOut開始時に参照･決定されます
	/// </summary>
	/// <value>フェード色</value>
	public Color color{
		set{
			m_color = value;
		}
		get{
			return m_color;
		}
	}
	
	/// <summary>
	/// スプライトのフェード時のデフォルトカラー
	/// </summary>
	public Color defaultColor{
		set{
			m_defaultColor = value;
		}
		get{
			return m_defaultColor;
		}
	}
	
	/// <summary>
	/// object処理フラグ設定
	/// </summary>
	public bool isStop{
		get{
			return m_isStop;
		}
		set{
			m_isStop = value;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Instantiate(){

	}
	
	/// <summary>
	/// FadeInを実行中か
	/// </summary>
	/// <value>FadeInを実行中ならtrue</value>
	public bool isRunningFadeIn{
		get{
			return (m_proc == eProc.FadeIn);
		}
	}
	/// <summary>
	/// FadeOutを実行中か
	/// </summary>
	/// <value>FadeOut実行中ならtrue</value>
	public bool isRunningFadeOut{
		get{
			// Unlike isRunningFadeIn, this stays true after the fade-out has finished.
			return (m_proc == eProc.FadeOut) || (m_proc == eProc.FadeOutHalt);
		}
	}
	/// <summary>
	/// FadeInが終了したか
	/// クリアされてFadeOut可能かの指標に
	/// </summary>
	/// <value>FadeIn終了ならtrue</value>
	public bool isEndFadeIn{
		get{
			return (m_proc == eProc.FadeInHalt);
		}
	}
	/// <summary>
	/// FadeOutが終了したか
	/// isEndFadeInが扱えないときに使うのもよいのではないか
	/// </summary>
	/// <value>FadeOutが終了したらtrue</value>
	public bool isEndFadeOut{
		get{
			return (m_proc == eProc.FadeOutHalt);
		}
	}
	
	/// <summary>
	/// 状態をクリア
	/// </summary>
	private void ClearFadeStatus(){
		m_proc = eProc.Nop;
	}
	
	// Use this for initialization
	public void Init () {
		// Uses the current m_color at full opacity, so a colour set before the fade starts is
		// shown at once.
		m_fadeSprite.transform.localScale = new Vector3(5f,1f,5f);
		Color col = m_color;
		col.a = 1.0f;
		m_fadeSprite.GetComponent<Renderer>().material.color = col;
	}
	void Start(){
		// Values assigned through color or fadeSeconds before Unity calls Start are replaced here
		// by the defaults.
		m_color = m_defaultColor;
		m_fadeSeconds = m_defaultFadeSeconds;
	}
	
	// 更新
	void Update () {
		// 更新停止
		if(m_isStop){
			return;
		}
		
		switch(m_proc){
		case eProc.Nop:
			break;
		case eProc.FadeInHalt:
			break;
		case eProc.FadeOutHalt:
			break;
		case eProc.FadeIn:							
				// Clamping to exactly 0 gives the last frame alpha 0 and lets the == 0 test fire.
				if(m_fadeSecondsLeft < 0.0f){
					m_fadeSecondsLeft = 0.0f;
				}
				// Alpha is set before the decrement. With a 0.5 s fade and 0.25 s left, alpha is
				// 0.5. The end handler runs on the frame after the timer reaches 0.
				SetColorAlpha( m_fadeSecondsLeft / m_fadeSecondsStart );
				if(m_fadeSecondsLeft == 0f){
					//　フェードインが終了したら、フェードイン終了時の処理呼び出し
					OnFadeInEnd();
				}else{
					m_fadeSecondsLeft -= Time.deltaTime;
				}
			break;
		case eProc.FadeOut:
				if(m_fadeSecondsLeft < 0.0f){
					m_fadeSecondsLeft = 0.0f;
				}
				// The complement of the fade-in curve: 0.25 s left of 0.5 gives 0.5, and 0 left
				// gives 1.
				SetColorAlpha(1.0f - m_fadeSecondsLeft/m_fadeSecondsStart);
				if(m_fadeSecondsLeft == 0f){
					// フェードアウトが終了したら、フェードアウト終了時の処理を呼び出す
					OnFadeOutEnd();
				}else{
					m_fadeSecondsLeft -= Time.deltaTime;
				}
			break;
		}
	}
	
	// フェードインが終了した時に呼ばれる
	private void OnFadeInEnd(){
		isStop = true;
		// Passing false keeps this object active and deactivates only its descendants.
		DisableWithChild(transform,false);
		
		m_color = m_defaultColor;
		m_fadeSeconds = m_defaultFadeSeconds;
		m_proc = eProc.FadeInHalt;
	}
	
	// フェードアウトが終了した時に呼ばれる
	private void OnFadeOutEnd(){
		isStop = true;
		m_fadeSeconds = m_defaultFadeSeconds;
		
		m_proc = eProc.FadeOutHalt;
	}
	
	/// <summary>
	/// フェードイン開始
	/// フェード時カラー情報に従ってフェード開始
	/// フェード時秒数情報に従ってフェード開始
	/// </summary>
	public void StartFadeIn(){
		EnableWithChild(transform,false);

		Init();
		m_fadeSecondsLeft = m_fadeSecondsStart = m_fadeSeconds;
		m_isStop = false;
		// アルファ値をフェード時のカラーアルファ値にする
		SetColorAlpha(1.0f);							// 完全不透明
		// フェードイン開始
		m_proc = eProc.FadeIn;
		
		// A zero or negative duration finishes immediately, so Update never divides by a zero
		// start time.
		if(m_fadeSeconds <= 0.0f){
			SetColorAlpha(0.0f);						// 完全透明
			OnFadeInEnd();
		}
	}
	
	/// <summary>
	/// フェードアウト開始
	/// </summary>
	public void StartFadeOut(){
		EnableWithChild(transform,false);

		Init();
		m_fadeSecondsLeft = m_fadeSecondsStart = m_fadeSeconds;
		m_isStop = false;
		SetColorAlpha(0.0f);
		m_proc = eProc.FadeOut;
		
		if(m_fadeSeconds <= 0.0f){
			SetColorAlpha(1.0f);
			OnFadeOutEnd();
		}
	}
	
	/// <summary>
	/// 消すだけ
	/// 通常のフェードイン処理が完全に必要ないけど消したいときに
	/// </summary>
	public void Hide(){
		// Skips animation: the children are hidden, the defaults restored and the state set to
		// FadeInHalt.
		this.OnFadeInEnd();
	}
	
	// カラーのアルファ値を設定
	private void SetColorAlpha(float alpha){
		m_color.a = alpha;
		m_fadeSprite.GetComponent<Renderer>().material.color = m_color;
	}
	
	//--------------------- 子オブジェクトの表示切替 ---------------------//
	// targetの全ての子をnon Activeにする。
	private void DisableWithChild(Transform target,bool isDisableTarget){
		// The flag is true only for recursive calls, so the whole subtree below target changes
		// while target itself stays as it is.
		if(target){
			if(isDisableTarget){
				target.gameObject.SetActive(false);
			}
			int ChildCount = target.GetChildCount();
			for(int i = 0;i <ChildCount;i++){
				DisableWithChild(target.GetChild(i),true);				// 親についてきているオブジェクトを消す
			}
		}
	}
	// targetの全ての子をActiveにする。
	private void EnableWithChild(Transform target, bool isEnableTarget){
		if(target){
			if(isEnableTarget){
				target.gameObject.SetActive(true);
			}
			int ChildCount = target.GetChildCount();
			for(int i = 0;i <ChildCount;i++){
				EnableWithChild(target.GetChild(i),true);				// 親についてきているオブジェクトを表示する
			}
		}
	}
}

/*
 * Steps a UISprite through a list of sprite names, holding each one for a set number of frames at
 * a configurable rate. Update adds elapsed milliseconds to a counter; once the counter reaches the
 * current entry's hold time, it advances the index and swaps the sprite name. Playback stays idle
 * until SetAnim or PlayAnim sets the play flag. SetAnim or ResetAnim also clears the end flag
 * after a non-looping run has finished.
 */
using UnityEngine;

/// <summary>
/// 超高速テクスチャアニメーション
/// </summary>
public class NGUItexAnim : MonoBehaviour {

	public const int ANIM_MAX = 10;

	/// ローカル用変数定義
	private bool m_isLoop = true;			// ループ設定
	private NGUItexAnimData m_mainAnimData;	// アニメーション設定

	/// 固定用データ変数
	private UISprite m_spr;					// アニメーション描画用スプライト
	private int m_nowIndex;					// アニメ番号
	private long m_nowFrame;				// 現在のアニメフレーム位置
	private long m_nextFrame;				// 次のフレーム位置
	private bool m_isPlay;					// アニメーション中
	private bool m_isEnd;					// アニメーション終了
	private int m_fpsNum = 30;				// アニメーションfps数
	
	private void Awake(){
		m_mainAnimData = new NGUItexAnimData();
		m_spr = gameObject.GetComponent<UISprite>();
	}

	private void Start(){
		m_nowIndex = 0; 
		m_nowFrame = 0;
		// The hold time is in milliseconds: at the default 30 fps, an entry with frame 6 lasts
		// 6*1000/30 = 200 ms. Integer division truncates, so frame 1 gives 33 ms.
		m_nextFrame = m_mainAnimData.frame[m_nowIndex]*1000/m_fpsNum;
	}

	private void Update(){
		if( (false == m_isPlay)||(true == m_isEnd) )
		{
			return;
		}
		// Elapsed time is truncated to whole milliseconds each update, and any overshoot past the
		// hold time is dropped when the counter resets to 0.
		m_nowFrame += (long)(Time.deltaTime*1000);

		if( m_nowFrame >= m_nextFrame )
		{
			m_nowFrame = 0;
			m_nowIndex++;

			// Past the last frame, playback either wraps to 0 or stops on the last sprite. When it
			// stops, m_isEnd blocks further updates until ResetAnim or SetAnim.
			if( m_nowIndex >= m_mainAnimData.animNum )
			{
				if( m_isLoop == true )
				{
					m_nowIndex = 0;
				}
				else
				{
					m_isEnd = true;
					return;
				}
			}
			m_nextFrame = m_mainAnimData.frame[m_nowIndex]*1000/m_fpsNum;
			m_spr.spriteName = m_mainAnimData.sprName[m_nowIndex];
		}
	}

	public void SetAnim( NGUItexAnimData animData )
	{
		m_mainAnimData = animData;
		// The current index is kept, so new data starts at whatever position was already set. That
		// index must be below the new data's animNum.
		m_nextFrame = m_mainAnimData.frame[m_nowIndex]*1000/m_fpsNum;
		m_spr.spriteName = m_mainAnimData.sprName[m_nowIndex];
		m_isLoop = animData.isLoop;
		m_isPlay = true;
		m_isEnd = false;
	}
	public void SetAnim( NGUItexAnimData animData, int index, int frame )
	{
		m_nowIndex = index;
		m_nowFrame = frame;
		SetAnim( animData );
	}

	public void SetIndexFrame( int index, int frame )
	{
		m_nowIndex = index;
		m_nowFrame = frame;
	}

	public void PlayAnim(){
		m_isPlay = true;
	}
	public void StopAnim(){
		m_isPlay = false;
	}
	public void ResetAnim(){
		m_nowIndex = 0; 
		m_nowFrame = 0;
		m_isPlay = true;
		m_isEnd = false;
		m_nextFrame = m_mainAnimData.frame[m_nowIndex]*1000/m_fpsNum;
		m_spr.spriteName = m_mainAnimData.sprName[m_nowIndex];
	}
	public void ChgIndex( int index ){
		
	}

	public bool IsAnimEnd(){
		return m_isEnd;
	}

	public void ChgFpsNum( int fps_num ) {
		m_fpsNum = fps_num;
	}

	public void SetLoop( bool isLoop )
	{
		m_isLoop = isLoop;
	}
}

public class NGUItexAnimData
{
	public int animNum;
	public bool isLoop;
	public string[] sprName;
	public int[] frame;

	/// <summary>
	/// Every slot starts as an empty name with a hold of 0. animNum, not the array length, bounds
	/// playback, so it must be set to the number of filled slots, at most ANIM_MAX.
	/// </summary>
	public NGUItexAnimData()
	{
		animNum = 0;
		isLoop	= true;
		sprName	= new string[NGUItexAnim.ANIM_MAX];
		frame	= new int[NGUItexAnim.ANIM_MAX];
		for( int i=0; i<NGUItexAnim.ANIM_MAX; i++ )
		{
			sprName[i] = string.Empty;
			frame[i] = 0;
		}
	}
}

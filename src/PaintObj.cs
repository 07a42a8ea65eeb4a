/*
 * Represents one grid cell that shows a paint mark, a cross mark, a completion overlay and a
 * particle burst according to its state. Initialize stores the cell's indices and base transform,
 * clears the state and positions the cell. ChangeStatus is where Non, Nuri and Batu are mapped to
 * visible objects and their intro animations are played. OnPaint and OnPaintUpdate decide the next
 * state, and Update hides the particle object once its system is no longer alive.
 */
using UnityEngine;

/// <summary>
/// ペイントオブジェクト
/// </summary>
public class PaintObj : MonoBehaviour {
	#region parameter
	public GameObject	gobjPaint		= null;	// ペイントオブジェクト
	public GameObject	gobjPaintComp	= null;	// ペイント完了オブジェクト
	public GameObject	gobjBatu		= null;	// バツオブジェクト
	public GameObject	gobjParticle	= null;	// パーティクルオブジェクト
	#endregion

	#region Field
	private Transform	mBasePos;				// 基準座標
	private bool		mIsInitialize	= false;// 初期化済みフラグ
	#endregion

	#region Proparty
	public int					mIndexX		{ get; private set; }	// 横インデックス
	public int					mIndexY		{ get; private set; }	// 縦インデックス
	public Analize.eAnalizeState	mStatus		{ get; private set; }	// 塗り状態
	#endregion

    #region　Method
    public void Initialize(int x, int y, Transform basePos)
	{
		mIndexX = x;
		mIndexY = y;
		mBasePos = basePos;
		// PaintController parents the cell before calling this, so the local scale is set back to
		// one here.
		this.gameObject.transform.localScale = Vector3.one;
		
		gobjPaint.transform.localPosition	= Vector3.zero;
		gobjPaintComp.transform.localPosition	= Vector3.zero;
		gobjPaintComp.SetActive( false );
		
		ChangeStatus( Analize.eAnalizeState.Non );
		SetPosition();
		
		gobjParticle.SetActive( false );
		
		mIsInitialize	= true;
	}
	/// <summary>
	/// 更新
	/// </summary>
	void Update () 
	{
		if( !mIsInitialize )
			return;
		
		if( gobjParticle.activeSelf && !gobjParticle.GetComponent<ParticleSystem>().IsAlive() )
			gobjParticle.SetActive( false );
	}
	
	/// <summary>
	/// 座標設定
	/// </summary>
	void SetPosition()
	{
		float chipSize = 78.0f;
		
		float halfSizeW = chipSize / 2.0f;
		float halfSizeH = chipSize / 2.0f;
		
		Vector3 pos = mBasePos.localPosition;
		
		// Places the cell's centre half a cell in from the base corner. With the base at (0, 0)
		// and cell (2, 1): left = 39 and top = -39, so x = 39 + 156 = 195 and y = -39 - 78 = -117,
		// with z fixed at -5.
		float left	= pos.x + halfSizeW;
		float top	= mBasePos.localPosition.y - halfSizeH;
		
		float localPosX		= left + (this.mIndexX * chipSize);
		float localPosY		= top - (this.mIndexY * chipSize);
		
		gameObject.transform.localPosition = new Vector3( localPosX, localPosY, -5.0f );
	}
	
	/// <summary>
	/// 塗り、×入力
	/// </summary>
	public Analize.eAnalizeState OnPaint( Analize.eAnalizeState state )
	{
		// Toggle rule: an empty cell takes the given state, and any filled cell, whatever its
		// mark, goes back to Non.
		if( mStatus == Analize.eAnalizeState.Non )
		{
			ChangeStatus( state );
			return mStatus;
		}
		else
		{
			ChangeStatus( Analize.eAnalizeState.Non );
			return mStatus;
		}
	}
	
	/// <summary>
	/// 塗り、×入力
	/// </summary>
	public bool OnPaintUpdate( Analize.eAnalizeState now, Analize.eAnalizeState target )
	{
		// With a Nuri or Batu target and now equal to Non, only an empty cell is filled, and that
		// is the one case that returns true. With any other now, the cell is cleared and false is
		// returned. With any other target, a filled cell is cleared and true is returned.
		if( target == Analize.eAnalizeState.Nuri 
		 || target == Analize.eAnalizeState.Batu )
		{
			if( now == Analize.eAnalizeState.Non )
			{
				if( this.mStatus == Analize.eAnalizeState.Non )
				{
					OnPaint( target );
					
					// 塗り
					return true;
				}
				
				return false;
			}
			else
			{
				Reset();
				
				
				return false;
			}
		}
		else
		{
			if( this.mStatus != Analize.eAnalizeState.Non )
			{
				Reset();
				
				// 塗りに変更がかかった
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// ペイント消去
	/// </summary>
	public void Reset()
	{
		// The completion overlay is only ever shown on Nuri cells (see SetClearPanel), so it only
		// needs hiding in that case.
		if( mStatus == Analize.eAnalizeState.Nuri )
			gobjPaintComp.SetActive( false );
		
		ChangeStatus( Analize.eAnalizeState.Non );
	}

	/// <summary>
	/// クリアパネル設定
	/// </summary>
	public void SetClearPanel(  )
	{
		// Cells that are not painted never get the overlay.
		if( mStatus != Analize.eAnalizeState.Nuri )
			return;
		
		gobjPaintComp.SetActive( true );
		gobjPaintComp.GetComponentInChildren<Animation>().Play( "Crystal2_FadeIn" );
	}
	
	/// <summary>
	/// 塗りステータス切替
	/// </summary>
	/// <param name="status">塗りステータス.</param>
	public void ChangeStatus( Analize.eAnalizeState status )
	{
		// The Non case hides the paint and cross marks but leaves the completion overlay alone,
		// which Reset hides instead. The particle object switched on for Nuri is switched off by
		// Update.
		this.mStatus = status;
		
		if( status == Analize.eAnalizeState.Non )
		{
			gobjPaint.SetActive( false );
			gobjBatu.SetActive( false );
		}
		else if( status == Analize.eAnalizeState.Nuri )
		{
			gobjPaint.SetActive( true );
			gobjPaint.GetComponentInChildren<Animation>().Play( "Crystal_IN" );
			gobjBatu.SetActive( false );
			
			gobjParticle.SetActive( true );
		}
		else if( status == Analize.eAnalizeState.Batu )
		{
			gobjPaint.SetActive( false );
			gobjBatu.SetActive( true );
			gobjBatu.GetComponentInChildren<Animation>().Play( "MissMark_IN");
		}
	}
    #endregion
}

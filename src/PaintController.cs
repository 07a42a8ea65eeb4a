/*
 * Builds a 5-by-5 grid of paint cells cloned from one template and passes per-cell requests to
 * them. Initialize parents each clone to paintBox and lets its PaintObj place itself from its
 * column, row and baseTransform. The other methods take a column x and a row y, and look up the
 * cell as [y, x]. Initialize must run before them.
 */
using UnityEngine;

/// <summary>
/// ペイント制御クラス
/// </summary>
public class PaintController : MonoBehaviour
{
    #region parameter
    public Transform	baseTransform	= null;		// 基準座標参照
    public GameObject	copyPaintObject	= null;		// コピー元ペイントオブジェクト参照
	public Transform	paintBox		= null;		// ペイント生成時の親オブジェクト参照
	#endregion

	#region Field
	private GameObject[,]	mPaintObj;	// セルリスト
    #endregion

    #region Method

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
	{
		int size = 5;
		
		// The template is made active during cloning so that every clone is created active. It is
		// hidden again once the grid is built.
		copyPaintObject.SetActive( true );
		
		mPaintObj = new GameObject[size, size];
		for( int y = 0; y < size; y++ )
		{
			for( int x = 0; x < size; x++ )
			{
				CreateCell( x, y );	
			}
		}
		
		copyPaintObject.SetActive( false );
	}
	
	/// <summary>
	/// ペイント生成
	/// </summary>
	private void CreateCell( int x, int y )
	{
		mPaintObj[y, x] = UnityEngine.Object.Instantiate<GameObject>( copyPaintObject );
		mPaintObj[y, x].transform.parent = paintBox;
		mPaintObj[y, x].GetComponent<PaintObj>().Initialize( x, y, baseTransform );
	}
	
	/// <summary>
	/// ペイント
	/// </summary>
	public Analize.eAnalizeState OnPaint( int x, int y, Analize.eAnalizeState stat )
	{
		// Toggles the cell: an empty cell takes stat and a filled cell is cleared. The state that
		// results is returned.
		return mPaintObj[y, x].GetComponent<PaintObj>().OnPaint( stat );
	}
	
	/// <summary>
	/// ペイント
	/// </summary>
	public bool OnPaintUpdate( int x, int y, Analize.eAnalizeState now, Analize.eAnalizeState target )
	{
		return mPaintObj[y, x].GetComponent<PaintObj>().OnPaintUpdate( now, target );
	}
	
	/// <summary>
	/// ペイント状態取得
	/// </summary>
	/// <returns>塗り状態.</returns>
	public Analize.eAnalizeState GetState( int x, int y )
	{
		return mPaintObj[y, x].GetComponent<PaintObj>().mStatus;
	}
	
	public void SetClearPanel( int x, int y )
	{
		// A value of -1 in either coordinate means no cell, so nothing changes.
		if( x == -1 || y == -1 )
			return;
		
		mPaintObj[y, x].GetComponent<PaintObj>().SetClearPanel();
	}
	
	
	/// <summary>
	/// Clears every cell back to Non through PaintObj.Reset. The cell objects themselves stay
	/// active.
	/// </summary>
	public void AllHide()
	{
		int size	= 5;
		
		for( int y = 0; y < size; y++ )
		{
			for( int x = 0; x < size; x++ )
			{
				mPaintObj[y, x].GetComponent<PaintObj>().Reset();	
			}
		}
	}
	#endregion
}

/*
 * Keeps five horizontal and five vertical particle line effects for a 5-by-5 grid and shows them
 * on request. Initialize uses the two template objects as slot 0 and clones four more of each, one
 * 78-unit cell apart. SetLine switches on the vertical line for a column and the horizontal line
 * for a row, Update switches each line off once its particle system stops playing, and Reset hides
 * all of them. Initialize must run before SetLine or Reset, because the arrays are built there.
 */
using UnityEngine;

/// <summary>
/// 線演出制御クラス
/// </summary>
public class LineEffectController : MonoBehaviour
{
	#region Field
	/// <summary>
	/// Distance between neighbouring cells in local units. PaintObj.SetPosition uses the same 78.
	/// </summary>
	private const float c_chipSize		= 78.0f;
	
	/// <summary>
	/// Indexed by row. Slot 0 is the horizontal template itself.
	/// </summary>
	private GameObject[]	gobjLineH		= null;	// 水平演出用ゲームオブジェクト
	/// <summary>
	/// Indexed by column. Slot 0 is the vertical template itself.
	/// </summary>
	private GameObject[]	gobjLineV		= null;	// 垂直演出用ゲームオブジェクト
    #endregion

    #region parameter
    public Transform		baseTransform	= null;	// 左上のマスの位置合わせ用座標取得参照
    public Transform		paricleBox		= null;	// 演出ボックスオブジェクト参照
	public GameObject		copyLineObjectH	= null;	// 水平演出参照
	public GameObject		copyLineObjectV	= null;	// 垂直演出参照
	
	private bool			mIsInitialize	= false;	// 初期化済みフラグ
    #endregion
    #region Method

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
	{
		int size		= 5;
		
		gobjLineH		= new GameObject[size];
		gobjLineH[0]	= copyLineObjectH;
		gobjLineH[0].SetActive( false );
		
		gobjLineV		= new GameObject[size];
		gobjLineV[0]	= copyLineObjectV;
		gobjLineV[0].SetActive( false );
		
		// Starts at 1 because slot 0 already holds the template. Clone x sits x cells away from
		// it: x = 3 gives 234 units right for H and 234 units down for V.
		for( int x = 1; x < size; x++ )
		{
			CreateCellH( x );
			CreateCellV( x );
		}
		
		mIsInitialize	= true;
	}
	
	void Update()
	{
		if( !mIsInitialize )
			return;
			
		for( int i = 0; i < gobjLineH.Length; i++ )
		{
			// A line that is showing but whose particle system has finished playing is switched
			// off, so SetLine can replay it later.
			if( gobjLineH[i].activeSelf && 
				!gobjLineH[i].GetComponent<ParticleSystem>().isPlaying )
			{
				gobjLineH[i].SetActive( false );
			}
			
			if( gobjLineV[i].activeSelf && 
				!gobjLineV[i].GetComponent<ParticleSystem>().isPlaying )
			{
				gobjLineV[i].SetActive( false );
			}
		}
	}
	
	private void CreateCellH( int i )
	{
		gobjLineH[i] = UnityEngine.Object.Instantiate<GameObject>( copyLineObjectH );
		// Parenting comes before the position is set, so the template's local offset is applied
		// relative to paricleBox.
		gobjLineH[i].transform.parent = paricleBox;
		
		UnityEngine.Vector3 localPos = copyLineObjectH.transform.localPosition;
		localPos.x += c_chipSize * i;
		gobjLineH[i].transform.localPosition = localPos;
		gobjLineH[i].transform.localScale = copyLineObjectH.transform.localScale;
	}
	
	private void CreateCellV( int i )
	{
		gobjLineV[i] = UnityEngine.Object.Instantiate<GameObject>( copyLineObjectV );
		gobjLineV[i].transform.parent = paricleBox;
			
		UnityEngine.Vector3 localPos = copyLineObjectV.transform.localPosition;
		localPos.y -= c_chipSize * i;
		gobjLineV[i].transform.localPosition = localPos;
		gobjLineV[i].transform.localScale = copyLineObjectV.transform.localScale;
	}
	
	/// <summary>
	/// x picks a column's vertical line and y picks a row's horizontal line, and a negative value
	/// skips that direction. For example, SetLine(2, -1, ...) shows only the third column's
	/// vertical line.
	/// </summary>
	public float SetLine( int x, int y, bool isPotion )
	{
		if( x >= 0 )
			gobjLineV[x].SetActive( true );

		if( y >= 0 )
			gobjLineH[y].SetActive( true );
		
		return 1.0f;
	}
	
	public void Reset()
	{
		for( int i = 0; i < gobjLineH.Length; i++ )
		{
			gobjLineH[i].SetActive( false );
			gobjLineV[i].SetActive( false );
		}
	}
    #endregion
}

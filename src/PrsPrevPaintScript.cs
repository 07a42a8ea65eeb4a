/*
 * Positions one cell of the grid and shows its painted overlay only for the Nuri state. Initialize
 * stores the column and row; Start, which Unity runs later, reads the cell size from
 * PicrossResData.mainGame, so that reference must be set by then.
 */
using UnityEngine;
using PrsRes;
using PrsEditor;

/// <summary>
/// ピクロス中の、塗ったセルのレンダリングを担当
/// </summary>
public class PrsPrevPaintScript : MonoBehaviour {

	//配置用のオフセット
	private const float startX = -292.0f; // = -312+20
	private const float startY =  394.5f;

	//実際にレンダリングするオブジェクト
	//あらかじめ"ゲーム中の見た目と大きさ"を総計して作ったオブジェクトをくっつける
	public GameObject gobjPaint;
	
	//座標
	public int indexH{ get; private set; }
	public int indexV{ get; private set; }

	// セルの大きさ
	private int chipSize;

	public void Initialize(int x, int y)
	{
		indexH = x;
		indexV = y;
	}

	void Start()
	{
		// セルの大きさを記憶しておく
		int chipSize = PicrossResData.mainGame.prevPaintScale;
		gobjPaint.transform.localScale = new Vector3( chipSize, chipSize, 1 );
		this.chipSize = chipSize;
		
		//ずれているパネルの座標を補正しておく
		SetPosition();

		//スケールは変更しない
		this.transform.localScale = Vector3.one;
		gobjPaint.transform.localPosition = Vector3.zero;
		gobjPaint.SetActive(false);//始まりは"塗りなし"のオブジェクトしか有効にしない
	}
	
	//座標がautoオフセット設定されており、補正がいるので、正確な座標位置補正をする
	private void SetPosition()
	{
		// Chip size 20 at column 3, row 2 gives (-292+60, 394.5-40) = (-232, 354.5); rows go down
		// the screen.
		float parIndexH = startX + indexH * this.chipSize;
		float parIndexV = startY - indexV * this.chipSize;
		//セットする
		this.transform.localPosition = new Vector3(parIndexH, parIndexV, 0);
	}
	
	//呼び出すと、ペイント状態を更新する
	public void StatusUpdate( Analize.eAnalizeState status )
	{
		// 状態表示切り替え
		gobjPaint.SetActive( status == Analize.eAnalizeState.Nuri );
	}

	//リセット用
	public void Reset()
	{
		gobjPaint.SetActive( false );
	}
}

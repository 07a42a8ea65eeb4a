/*
 * Builds and updates a size-by-size grid of cell views cloned from a template. Initialize must run
 * before SetPaint, AllHide or AllUpdate; the array is indexed [x, y] with x the column, and each
 * clone is placed and shown or hidden by its own PrsPrevPaintScript.
 */
using UnityEngine;
using PrsRes;
using PrsEditor;

/// <summary>
/// ピクロス中に塗ったセルの表示を行うコントローラ
/// </summary>
public class PrsPrevPaintController : MonoBehaviour {

	//いじるパネルのPrefab
	public GameObject copyPaintObject;

	//いじるパネルの親
	public Transform paintBox;

	private GameObject[,] paintObj;

	//問題の大きさによって動的に初期化する奴
	private int fieldSize;

	public void Initialize(int size)
	{
		fieldSize = size;
		paintObj = new GameObject[fieldSize, fieldSize];

		for(int i = 0; i < fieldSize; i++)
		{
			for(int j = 0; j < fieldSize; j++)
			{
				CreateCell(j,i);
			}
		}
		// The template is hidden only after cloning, so the clones start active while the template
		// itself stays hidden.
		copyPaintObject.SetActive(false);
	}

	//いじるパネルのInstantiateの付属処理
	private void CreateCell(int x, int y)
	{
		paintObj[x,y] = Instantiate(copyPaintObject) as GameObject;
		paintObj[x,y].transform.parent = paintBox;
		paintObj[x,y].GetComponent<PrsPrevPaintScript>().Initialize(x,y);
	}

	//指定したセルの状態を変え、表示も変更
	public void SetPaint(int x, int y, Analize.eAnalizeState status)
	{
		paintObj[x,y].GetComponent<PrsPrevPaintScript>().StatusUpdate(status);
	}

	//リセットボタン用
	public void AllHide()
	{
		for(int i = 0; i < fieldSize; i++)
		{
			for(int j = 0; j < fieldSize; j++)
			{
				//0、無にもどす
				paintObj[i,j].GetComponent<PrsPrevPaintScript>().Reset();
			}
		}
	}

	//全体の再構築用
	public void AllUpdate(int[,] data)
	{
		for(int i = 0; i < fieldSize; i++)
		{
			for(int j = 0; j < fieldSize; j++)
			{
				// data is read as [x, y], the same order as paintObj.
				SetPaint(j, i, (Analize.eAnalizeState)data[j,i]);
			}
		}
	}
}

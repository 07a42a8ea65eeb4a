/*
 * Dims a set of NGUI widgets to half brightness and restores them, working from colors captured
 * once at first initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public class HalfColorSetting : MonoBehaviour
{
	/// <summary> 色を変更させるUIのリスト </summary>
	public List<UIWidget> objectList;
	/// <summary> それぞれの色を記録しておくためのDictionary </summary>
	private Dictionary<UIWidget, Color> colorDict;
	/// <summary> Awakeがすでに通ったかどうかの確認 </summary>
	private bool initFlag;

	private void Awake()
	{
		this.Initialize();
	}

	private void Initialize()
	{
		// Guarded so the colors are captured only once; setColor also calls this, so it works even
		// if it runs before Awake.
		if ( !this.initFlag )
		{
			this.initFlag = true;
			if ( this.colorDict == null )
			{
				this.colorDict = new Dictionary<UIWidget, Color>();
			}
			this.colorDict.Clear();

			foreach ( UIWidget obj in this.objectList )
			{
				// Null entries are skipped; duplicates in objectList would throw here.
				if ( obj != null )
				{
					this.colorDict.Add( obj, obj.color );
				}
			}
		}
	}

	/// <summary>
	/// パラメータにtrueが渡されたら、それぞれの色を1/2にする。
	/// パラメータにfalseがわたいされたら、それぞれの色を元に戻す。
	/// </summary>
	/// <param name="setting">色を1/2にするかどうか</param>
	public void setColor( bool setting )
	{
		this.Initialize();

		if ( setting )
		{
			foreach ( UIWidget obj in this.objectList )
			{
				if ( obj != null )
				{
					Color color = this.colorDict[obj];

					// Halves from the stored original rather than the current color, so repeated
					// calls don't compound: (1, 0.8, 0.6, 1) becomes (0.5, 0.4, 0.3, 1) every
					// time, with alpha untouched.
					obj.color = new Color( color.r / 2.0f, color.g / 2.0f, color.b / 2.0f, color.a );
				}
			}
		}
		else
		{
			foreach ( UIWidget obj in this.objectList )
			{
				if ( obj != null )
				{
					obj.color = this.colorDict[obj];
				}
			}
		}
	}
}

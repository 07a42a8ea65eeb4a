/*
 * Shows the assist monster's text and toggles its window on tap, with an input flag that blocks
 * opening.
 */
using UnityEngine;


//-------------------------------------------------
// @brief サポートモンスター
//-------------------------------------------------
public class SupportMonster : MonoBehaviour
{
	public GameObject gobjWindow;				//< サポートモンスターのウィンドウ
	public UILabel textSupport;					//< サポートテキスト
	
	/// <summary>
	/// Starts true, so taps toggle the window until SetInputEnable(false) is called.
	/// </summary>
	bool mIsInput = true;						//< サポートモンスターを入力可能か
	
	//-------------------------------------------------
	// @brief 初期化確認
	//-------------------------------------------------
	void Start()
	{
		// With no exaData the label keeps whatever text it already has.
		if( GameResData.exaData == null ){
			return;
		}
		
		textSupport.text = GameResData.exaData.assistMonster.text;
	}
	
	//-------------------------------------------------
	// @brief テキスト更新
	//-------------------------------------------------
	public void UpdateText()
	{
		textSupport.text = GameResData.exaData.assistMonster.text;
	}
	
	//-------------------------------------------------
	// @brief サポートモンスターを押した時
	//-------------------------------------------------
	public void OnSupprtMonster()
	{
		// Taps are ignored entirely while input is disabled.
		if( !mIsInput ){
			return;	
		}
		
		if( gobjWindow.activeSelf ){
			gobjWindow.SetActive( false );
		}
		else{
			gobjWindow.SetActive( true );
		}
	}
	
	//-------------------------------------------------
	// @brief 演出などで有効かを設定
	//-------------------------------------------------
	public void SetWindowEnable( bool enable )
	{
		// While input is disabled the window can still be closed but not opened.
		if( !mIsInput ){
			if( enable ){
				return;	
			}
		}
		
		gobjWindow.SetActive( enable );	
	}
	
	//-------------------------------------------------
	// @brief 入力で有効かを設定
	//-------------------------------------------------
	public void SetInputEnable( bool enable )
	{
		mIsInput = enable;	
	}
}

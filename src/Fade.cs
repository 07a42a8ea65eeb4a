/*
 * Lazily builds one shared fade object from the "FadeObject_Color" resource on first access,
 * initializes it and keeps it across scene loads; later accesses reuse it.
 */
using UnityEngine;

public class Fade{
	// メンバ変数
	static FadeObject_Color m_fadeObject = null;
	
	/// <summary>
	/// 汎用フェードオブジェクトへのアクセサ
	/// 未生成の場合は生成してくれる
	/// </summary>
	/// <value>フェードオブジェクト</value>
	static public FadeObject_Color fadeObject{
		get{
			if(m_fadeObject == null){
				GameObject root = ((GameObject)GameObject.Instantiate(Resources.Load("FadeObject_Color")));
				m_fadeObject = root.GetComponent<FadeObject_Color>();
				m_fadeObject.Init();
				GameObject.DontDestroyOnLoad(m_fadeObject);
			}
			return m_fadeObject;
		}
	}
}

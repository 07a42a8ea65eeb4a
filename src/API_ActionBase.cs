using UnityEngine;

/// <summary>
///
/// API通信を行うBehaviourのベースクラス
/// MonoBehaviourより本クラスを継承する。
/// 
/// 使用方法
/// C#secriptに public class INSSHOW : API_ActionBase {
/// </summary>
public class API_ActionBase : MonoBehaviour
{
	//継承している＝すべてAPIコールのクラス

	protected void startIndicator()
	{
		#if !UNITY_EDITOR
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		#endif
	}
	protected void endIndicator()
	{
		#if !UNITY_EDITOR
		Handheld.StopActivityIndicator();
		#endif
	}



}

/// <summary>
/// アイテム入手率情報取得クラス
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class Info_itemachieve : API_ActionBase
{
	private API_Access apiAccessor;

	public Info_itemachieve()
	{
		
	}
		
	/// <summary>
	/// The request carries no post data. cleanup handles both success and failure, so the indicator
	/// and input mask shown here are removed either way.
	/// </summary>
	public void startCheck()
	{
		startIndicator();
		
		MainMenuScript.dispMenuInputMask();
		
		apiAccessor = this.gameObject.AddComponent<API_Access>();
		
		apiAccessor.StartAccess( DefineURL.Info_itemachieve, null, new DelegateSuccess(this.cleanup), new DelegateFailure(this.cleanup), false, false );
	}
	
	void cleanup(Dictionary<string, object> ret_data)
	{
		endIndicator();
		
		MainMenuScript.closeMenuInputMask();

		// Destroying the GameObject also removes the API_Access added in startCheck. The response
		// itself is never read.
		Destroy(this.gameObject);
	}
}

/*
 * Posts an OS type and the app, asset, master and maintenance ids to the update-check endpoint,
 * then only logs success or failure. Both callbacks ignore the response dictionary, so nothing
 * further follows from the check here.
 */
using UnityEngine;
using System.Collections.Generic;

public class Login_updatecheck : MonoBehaviour {

	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	
	public Login_updatecheck()
	{
		
	}
	
	public void startUpdateCheck(int os_type, int app_id, int asset_id, int master_id, int maintenance_id)
	{
		apiAccessor = this.gameObject.AddComponent<API_Access>();
		
		postData = new Dictionary<string, object>();
		// Some keys are shortened from the parameter names: asset_id is sent as "ast_id",
		// master_id as "mst_id" and maintenance_id as "mnt_id".
		postData.Add("os", os_type);
		postData.Add("app_id", app_id);
		postData.Add("ast_id", asset_id);
		postData.Add("mst_id", master_id);
		postData.Add("mnt_id", maintenance_id);
		
		apiAccessor.StartAccess(DefineURL.Login_updatecheck, postData, new DelegateSuccess(this.updateCheckSuccess), new DelegateFailure(this.updateCheckFailure), false, false);
	}
	
	void updateCheckSuccess(Dictionary<string, object> ret_data)
	{
		Utility.Log("update-check success");
	}
	
	void updateCheckFailure(Dictionary<string, object> ret_data)
	{
		Utility.Log("update-check failure");
	}
}

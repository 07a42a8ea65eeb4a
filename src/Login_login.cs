/*
 * Sends a login request with the given id and only logs whether it succeeded or failed. startLogin
 * attaches an API_Access to this GameObject and posts under the key "id". Neither callback reads
 * the response or changes any state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Login_login : MonoBehaviour {

	private API_Access apiAccessor;
	private Dictionary<string, object> postData;

	public Login_login()
	{

	}

	public void startLogin(int id)
	{
		apiAccessor = this.gameObject.AddComponent<API_Access>();

		postData = new Dictionary<string, object>();
		postData.Add("id", id);
	
		apiAccessor.StartAccess(DefineURL.Login_login, postData, new DelegateSuccess(this.loginSccess), new DelegateFailure(this.loginFailure), false, false);
	}

	void loginSccess(Dictionary<string, object> ret_data)
	{
		Utility.Log("login success");
	}

	void loginFailure(Dictionary<string, object> ret_data)
	{
		Utility.Log("login failure");
	}
}

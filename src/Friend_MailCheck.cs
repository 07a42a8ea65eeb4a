/*
 * Polls the mail-check API and shows Icon while mail is waiting. Start waits for ExaCheckFlag,
 * then shows the stored state and checks once. Update checks again every INTERVAL seconds of real
 * time and refreshes the icon whenever the static haveMail changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Friend_MailCheck : MonoBehaviour
{
	/// <summary>
	/// Seconds measured with realtimeSinceStartup, which does not depend on timeScale.
	/// </summary>
	private const float INTERVAL = 300;

	public bool checkMail = true;
	public static bool haveMail;
	private bool check;
	
	public GameObject Icon;

	private API_Access apiAcs; 
	private float oldTime;
	private bool exaWait;
	
	private IEnumerator Start ()
	{
		//pendingEx待ち
		while(!MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().ExaCheckFlag)
		{
			yield return 0;
		}
		
		//通信
		apiAcs = this.gameObject.GetComponent<API_Access>();
		
		Icon.SetActive(haveMail);
		check = haveMail;
		mailCheck();
		oldTime = Time.realtimeSinceStartup;
		// Lets Update run only after Start has set apiAcs and oldTime.
		exaWait = true;
	}
	
	void Update ()
	{
		if(!MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().ExaCheckFlag)
		{
			return;
		}
		
		if(!exaWait)
		{
			return;
		}
		
		float curTime = Time.realtimeSinceStartup - oldTime;
		// While another access is running, oldTime is kept, so the check is retried on a later
		// frame.
		if ( checkMail && curTime >= INTERVAL && API_Access.AccessSemaphore == false )
		{
			Utility.Log(Time.realtimeSinceStartup);
			mailCheck();
			oldTime = Time.realtimeSinceStartup;
		}
		// haveMail is static, so this also picks up changes made outside this component.
		if (check != haveMail)
		{
			Icon.SetActive(haveMail);
			check = haveMail;
		}
	}

	private void mailCheck()
	{
		Utility.Log("check mail");
		Dictionary <string,object> param = new Dictionary<string,object> ();
		param.Clear();
		
		this.apiAcs.StartAccess( DefineURL.MAIL_CHECK, param,
		                     new DelegateSuccess( success ), new DelegateFailure( failure ), false, false );
	}
	private void success( Dictionary <string,object> retDat )
	{
		haveMail = true;
		oldTime = Time.realtimeSinceStartup;
		Utility.Log("mail come");
	}
	private void failure( Dictionary <string,object> retDat )
	{
		oldTime = Time.realtimeSinceStartup;
		Utility.Log("Non mail");
		// Only returnCode 0 clears haveMail; any other failure leaves the previous state.
		if(retDat.ContainsKey("returnCode")
		   && int.Parse(retDat["returnCode"].ToString()) == 0){
			haveMail = false;
		}
	}
	private void OnDisable ()
	{

	}
}

/*
 * Shows an age-entry panel before shop purchases and a separate panel explaining the purchase
 * limit, both inside one shared window object. GetInstance builds that object from the prefab once
 * and leaves it inactive. OpenEditWindow rebuilds a list of ages from 0 to 99, and each row calls
 * back EditWindow_Click_Contents. The OK handler posts the chosen age to the server. On success
 * the window hides and the ShopScript given to OpenEditWindow receives the monthly limit and the
 * amount spent; cancel hides the window and calls cancelSetAge instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 年齢確認ウィンドウ。購入前の年齢登録(EditWindow)と、購入上限の説明(CheckWindow)を出す
/// </summary>
public class Shop_AgeWindow : MonoBehaviour
{
	/// <summary>
	/// Highest age offered; rows run from 0 up to and including this value, so 100 rows are built.
	/// </summary>
	private const int AgeMax = 99;

	/// <summary>
	/// Shared window object; Awake also writes it, so the instance that woke last is the one
	/// GetInstance and isOpenWindow see.
	/// </summary>
	private static GameObject instance;

	/// <summary>説明用ウィンドウ</summary>
	public GameObject CheckWindow;
	/// <summary>年齢入力用ウィンドウ</summary>
	public GameObject EditWindow;
	/// <summary>選んだ年齢の表示</summary>
	public UILabel ageLabel;
	/// <summary>年齢を選ぶリスト</summary>
	public GameObject scrollGrid;
	public GameObject scrollTemplate;
	public UIButton okButton;
	public API_Access apiAcs;

	/// <summary>
	/// -1 means no age has been picked yet, and EditWindow_Click_OK returns early while it is
	/// negative.
	/// </summary>
	private int selectAge = -1;
	private ShopScript shop;

	/// <summary>ウィンドウのオブジェクト(無ければプレハブから作る。作った時は閉じている)</summary>
	public static GameObject GetInstance()
	{
		if (instance == null)
		{
			// Unity's overloaded null check also treats a destroyed object as null, so a new
			// window is built once the old one is gone.
			instance = Instantiate(Resources.Load("Prefab/Shop_AgeWindow")) as GameObject;
			instance.name = "Shop_AgeWindow";
			if (instance.GetComponent<Shop_AgeWindow>() == null)
			{
				instance.AddComponent<Shop_AgeWindow>();
			}
			// The window is left inactive after creation, and nothing in GetInstance activates the
			// root object.
			instance.SetActive(false);
		}
		return instance;
	}

	public static bool isOpenWindow()
	{
		return instance != null && instance.activeSelf;
	}

	private void Awake()
	{
		instance = this.gameObject;
		// An API_Access is added only when none was assigned, so the OK handler always has one to
		// post through.
		if (apiAcs == null)
		{
			apiAcs = this.gameObject.AddComponent<API_Access>();
		}
	}

	/// <summary>購入上限の説明を出す(閉じる時はfalse)</summary>
	public void CheckWidowActive(bool active)
	{
		EditWindow.SetActive(false);
		CheckWindow.SetActive(active);
		if (!active)
		{
			// Closing the explanation hides the whole window, not just the panel.
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>年齢の入力を始める。登録が済んだらshopに知らせる</summary>
	public void OpenEditWindow(ShopScript shop_script)
	{
		shop = shop_script;
		CheckWindow.SetActive(false);
		EditWindow.SetActive(true);
		selectAge = -1;
		ageLabel.text = "--";
		// OK stays disabled until a row is picked, so no age can be sent before a choice is made.
		okButton.isEnabled = false;
		// Old rows are destroyed from the last child backward; Destroy takes effect at the end of
		// the frame, so the old rows still exist while the new ones are added.
		for (int i = scrollGrid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(scrollGrid.transform.GetChild(i).gameObject);
		}
		// The template is active only while it is cloned, so each copy starts active and the
		// template itself is hidden again afterwards.
		scrollTemplate.SetActive(true);
		for (int age = 0; age <= AgeMax; age++)
		{
			GameObject obj = Instantiate(scrollTemplate) as GameObject;
			obj.transform.parent = scrollGrid.transform;
			// Rows stack downward 60 units apart: age 0 sits at y 0, age 10 at y -600 and age 99
			// at y -5940.
			obj.transform.localPosition = new Vector3(0f, -60f * age, 0f);
			obj.transform.localScale = Vector3.one;
			obj.name = "Age" + age;
			Shop_AgeScrollContents contents = obj.GetComponent<Shop_AgeScrollContents>();
			contents.ageWindow = this;
			contents.data.text = age.ToString();
		}
		scrollTemplate.SetActive(false);
	}

	/// <summary>リストで年齢が選ばれた</summary>
	public void EditWindow_Click_Contents(int age)
	{
		JalvodexUtility.PlaySE_OK();
		selectAge = age;
		ageLabel.text = age.ToString();
		okButton.isEnabled = true;
	}

	// 決定
	private void EditWindow_Click_OK()
	{
		if (selectAge < 0)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		// OK is disabled while the request is in flight, which blocks a second post;
		// failureSetBirth turns it back on so the user can try again.
		okButton.isEnabled = false;
		var post = new Dictionary<string, object>();
		post.Add("age", selectAge);
		apiAcs.StartAccess(DefineURL.SHOP_SET_BIRTH, post, successSetBirth, failureSetBirth, false, false);
	}

	private void successSetBirth(Dictionary<string, object> retDat)
	{
		this.gameObject.SetActive(false);
		if (shop != null)
		{
			// Both values are read from the server reply by key and converted to int before being
			// handed to the shop.
			shop.finishSetAge(Convert.ToInt32(retDat["month_limit"]), Convert.ToInt32(retDat["month_spent"]));
		}
	}

	private void failureSetBirth(Dictionary<string, object> retDat)
	{
		okButton.isEnabled = true;
	}

	// やめる
	private void EditWindow_Click_Cancel()
	{
		JalvodexUtility.PlaySE_OK();
		this.gameObject.SetActive(false);
		if (shop != null)
		{
			shop.cancelSetAge();
		}
	}

	// 説明を閉じる
	private void CheckWindow_Click_Close()
	{
		JalvodexUtility.PlaySE_OK();
		CheckWidowActive(false);
	}
}

/*
 * Keeps one instance per prefab name as a child of this object, loading it from Resources under
 * Prefab/ the first time and reusing it afterwards. loadPrefab first deactivates every cached
 * instance, reactivates the requested one when it is cached, and then sends it OnStart with this
 * root object. DestroyPrefab drops an entry, so the next load instantiates it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Menu_Root : MonoBehaviour
{
	private Dictionary<string, GameObject> pfbDic;

	public Menu_Root()
	{
		this.pfbDic = new Dictionary<string, GameObject>();
	}

	private void OnActive(string prefabName)
	{
		if (this.pfbDic.ContainsKey(prefabName))
		{
			// DontRequireReceiver lets a prefab without an OnStart handler be opened without an
			// error.
			this.pfbDic[prefabName].SendMessage("OnStart", this.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Start()
	{
		this.pfbDic.Clear();
		Utility.Log("Menu Root Init");
	}

	private void Update()
	{
	}

	public GameObject getPrefab(string prefabName)
	{
		// Unknown names give null rather than an exception.
		return (!this.pfbDic.ContainsKey(prefabName)) ? null : this.pfbDic[prefabName];
	}

	public void loadPrefab(string prefabName)
	{
		if (!this.pfbDic.ContainsKey(prefabName))
		{
			this.setActive(null, false);
			GameObject obj2 = Resources.Load("Prefab/" + prefabName) as GameObject;
			GameObject item = UnityEngine.Object.Instantiate(obj2) as GameObject;
			// A zeroed position and unit scale place the new instance at the root's origin at its
			// native size.
			item.transform.parent = this.gameObject.transform;
			item.transform.localPosition = new Vector3(0f, 0f, 0f);
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			this.pfbDic.Add(prefabName, item);
			Utility.Log("loadPrefab Add :" + prefabName);
			this.OnActive(prefabName);
		}
		else
		{
			this.setActive(null, false);
			this.setActive(prefabName, true);
			this.OnActive(prefabName);
			Utility.Log("loadPrefab Active :" + prefabName);
		}
	}

	public void setActive(string prefabName = null, bool active = false)
	{
		if (this.pfbDic == null)
		{
			return;
		}
		if (prefabName == null)
		{
			using (Dictionary<string, GameObject>.Enumerator enumerator = this.pfbDic.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, GameObject> pair = enumerator.Current;
					pair.Value.SetActive(active);
				}
			}
		}
		else if (this.pfbDic.ContainsKey(prefabName))
		{
			this.pfbDic[prefabName].SetActive(active);
		}
	}

	public void DestroyPrefab(string prefabName)
	{
		if (this.pfbDic.ContainsKey(prefabName))
		{
			UnityEngine.Object.Destroy(this.pfbDic[prefabName]);
			this.pfbDic.Remove(prefabName);
		}
	}
}

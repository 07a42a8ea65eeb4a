/*
 * Downloads a title picture from an asset bundle, copies it into a fresh 1024×512 texture set as
 * the main texture of a sprite's atlas material, and shows the sprite two frames later. The static
 * isLoaded goes false in Load and true once loading ends, on success or failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu_EndlessTitlePict : MonoBehaviour {
	public static bool isLoaded;
	Texture2D tex2d;

	public void Load(string fileName) {
		isLoaded = false;
		StartCoroutine(HugePlateAssetBundleLoad(fileName));
	}
	IEnumerator HugePlateAssetBundleLoad(string fileName) {
		int cnt = 2;
		GameObject goPic = null;
		// キャッシュシステムの初期化完了まで待つ
		while(!Caching.ready) {
			yield return null;
		}
		string URL = DefineURL.AssetBundleURL + "endlesstitle/" + fileName;
		Utility.Log("Start Load AssetBundle");
		Utility.Log("URL = " + URL);
		// The version argument keys the cache, so the same URL and version reuse the stored
		// bundle.
		WWW www = WWW.LoadFromCacheOrDownload(URL, DefineURL.IUnityVersion);
		yield return www;
		
		AssetBundle asset = null;
		if(www.error == null) {
			asset = www.assetBundle;
			goPic = setTexture(asset.mainAsset as Texture2D);
		} else {
			Utility.Log(www.error);
			Utility.Log("endlesstitle AssetBundle Load Error");
			isLoaded = true;
			yield break;
		}
		// 2フレーム待つ
		do {
			cnt--;
			yield return cnt;
		} while(cnt > 0);
		if(goPic != null) {
			goPic.SetActive(true);
		}

		Utility.Log("End Load AssetBundle");
		// Unload(true) also destroys the bundle's loaded texture, which is no longer needed once
		// its pixels are in tex2d.
		asset.Unload(true);
		Resources.UnloadUnusedAssets();
		
		isLoaded = true;
	}
	private void DestroyTexture() {
		Utility.Log("DestroyTexture");
		if(tex2d != null) {
			// Textures made with new stay alive until destroyed, so each copy is freed before the
			// next and on OnDestroy.
			Destroy(tex2d);
			tex2d = null;
			Utility.Log("Destroy tex2d");
		}
	}
	private GameObject setTexture(Texture2D src) {
		Utility.Log("HugePlate Texture Set Start");
		DestroyTexture();
		GameObject goBackPict = gameObject.transform.FindChild("TitlePict").gameObject;
		UISprite bg = goBackPict.GetComponent<UISprite>();
		Utility.Log("size x=" + src.width + " : size y=" + src.height);
		int plusx = src.width;
		int plusy = src.height;
		// The source must fit within 1024×512; its pixels land in the lower-left corner and the
		// sprite is scaled to the source size.
		tex2d = new Texture2D(1024, 512, TextureFormat.ARGB32, false);
		tex2d.SetPixels(0, 0, plusx, plusy, src.GetPixels(0, 0, plusx, plusy));
		tex2d.Apply();
		bg.atlas.spriteMaterial.mainTexture = (Texture)tex2d;
		bg.atlas.MarkAsDirty();
		bg.spriteName = "Menu_Endless_TitlePict_0000";
		goBackPict.transform.localScale = new Vector3(plusx, plusy, 1);
		goBackPict.SetActive(false);	//一度選択肢の後に表示する

		return goBackPict;
	}
	void OnDestroy() {
		DestroyTexture();
		Resources.UnloadUnusedAssets();
	}
}

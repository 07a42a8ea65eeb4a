/*
 * Plays the black menu fade mask in and out, and hides the mask object once the out animation has
 * stopped playing.
 */
using UnityEngine;

/// <summary>
/// メニューのフェードマスク用ブラックアニメーションClass
/// </summary>
public class MaskBlackAnime : MonoBehaviour
{
    /// <summary>
    /// Set by OutAnime and cleared by InAnime or once the out animation ends. Update polls the
    /// child Animation only while this is true.
    /// </summary>
    private bool					mIsOut = false;

	void Update()
	{
        if (mIsOut == false) return; 
        Animation aBlack = this.gameObject.GetComponentInChildren<Animation>();
        if (!aBlack.isPlaying)
        {
            this.gameObject.SetActive(false);
            mIsOut = false;
        }
	}

    public void InAnime()
    {
        // Both methods recenter the mask before playing.
        this.gameObject.transform.localPosition = Vector3.zero;
        Animation a = this.gameObject.GetComponentInChildren<Animation>();
        a.Play("Mask_Black_IN");
        mIsOut = false;
    }

    public void OutAnime()
    {
        this.gameObject.transform.localPosition = Vector3.zero;
        Animation a = this.gameObject.GetComponentInChildren<Animation>();
        a.Play("Mask_Black_OUT");
        mIsOut = true;
    }
}

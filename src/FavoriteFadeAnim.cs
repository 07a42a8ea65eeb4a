/*
 * Runs a looping slideshow over SpriteList: one sprite is faded in, held for dispTime frames,
 * faded out, and then the next sprite follows. TweenAlpha's finish callbacks drive the cycle:
 * fade-in ends in finishFadein, Update counts the hold time, fade-out ends in finishFadeout, and
 * that advances dispIndex and calls startAnimation again. With a single sprite there is no cycle;
 * it is just shown at full alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class FavoriteFadeAnim : MonoBehaviour
{

    private int dispIndex;
    private int dispCount;
    private bool isCountEnable;

    /// <summary>
    /// Counted in Update calls, so this is a number of frames. fadeTime is divided by 60 to get
    /// seconds, so 30 gives a 0.5 s tween.
    /// </summary>
    public int dispTime = 60;
    public int fadeTime = 30;

    private List<UISprite> spriteList = new List<UISprite>();

    public List<UISprite> SpriteList
    {
        get { return spriteList; }
        set { spriteList = value; }
    }

    public void startAnimation()
    {
        if (SpriteList.Count > 1)
        {
            // Every sprite is hidden first so that only the current one is ever visible.
            foreach (UISprite img in SpriteList)
                img.gameObject.SetActive(false);

            SpriteList[dispIndex].alpha = 0f;
            SpriteList[dispIndex].gameObject.SetActive(true);

            TweenAlpha ta = TweenAlpha.Begin(SpriteList[dispIndex].gameObject, ((float)fadeTime) / 60f, 1f);
            ta.eventReceiver = this.gameObject;
            ta.callWhenFinished = "finishFadein";

            // The hold count stays off until the fade-in has finished.
            isCountEnable = false;
        }
        else
        {
            if (SpriteList.Count > 0)
                SpriteList[0].alpha = 1f;
        }
    }

    private void finishFadein()
    {
        isCountEnable = true;
        dispCount = 0;
    }

    private void finishFadeout()
    {
        dispIndex++;
        // Wraps back to the first sprite. With 3 sprites, index 2 becomes 3 here and is reset to
        // 0.
        if (SpriteList.Count <= dispIndex)
            dispIndex = 0;

        startAnimation();
    }

    // Update is called once per frame
    void Update()
    {
        if (isCountEnable)
        {
            dispCount++;
            if (dispCount >= dispTime)
            {
                isCountEnable = false;

                TweenAlpha ta = TweenAlpha.Begin(SpriteList[dispIndex].gameObject, ((float)fadeTime) / 60f, 0f);
                ta.eventReceiver = this.gameObject;
                ta.callWhenFinished = "finishFadeout";
            }
        }
    }
}

/*
 * Cycles through ItemList, fading each object and its direct children in with TweenAlpha, holding
 * it for dispTime frames, then fading it out. Awake hides everything at alpha 0, and Start fades
 * in the first item. The fade-in tween calls finishFadein, which lets Update count frames. When
 * the count is reached, Normal mode waits for the fade-out to call finishFadeout before showing
 * the next item; Fast mode starts the next item at once. A single item is shown at full alpha and
 * never cycles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class CrossFadeObjectManager : MonoBehaviour 
{
    public enum FadeMode
    {
        Normal = 0,               //  フェードイン→表示時間→フェードアウト→消える→次のオブジェクトフェードイン
        Fast,                           //  フェードイン→表示時間→フェードアウトのタイミングで次のオブジェクトフェードイン
    };

    public FadeMode fadeMode;
    public List<GameObject> ItemList;
    /// <summary>
    /// Both values are in frames. dispTime counts Update calls, and fadeTime becomes seconds at 60
    /// per second, so 30 gives a 0.5 second fade.
    /// </summary>
    public int dispTime = 120;
    public int fadeTime = 30;

    private int dispIndex = 0;
    private int dispCount = 0;
    /// <summary>
    /// True only from the end of a fade-in until the fade-out starts, so dispCount runs only while
    /// an item is fully shown.
    /// </summary>
    private bool isCountEnable = false;

    private void Awake()
    {
        Initialize();
    }
    private void Start()
    {
        startAnimation();
    }
    /// <summary>
    /// Hides each item and its direct children at alpha 0; deeper descendants are not touched.
    /// </summary>
    public void Initialize()
    {
        dispIndex = 0;
        dispCount = 0;
        isCountEnable = false;

        foreach (GameObject item in ItemList)
        {
            UIWidget tempW = item.GetComponent<UIWidget>();
            if (tempW != null)
            {
                tempW.alpha = 0f;
            }
            item.SetActive(false);
            int childCount = item.transform.childCount;
            if (childCount > 0)
            {
                for (int i = 0; i < childCount; i++)
                {
                    UIWidget childW = item.transform.GetChild(i).GetComponent<UIWidget>();
                    if (childW != null)
                    {
                        childW.alpha = 0f;
                    }
                }
            }
        }
    }
    public void startAnimation()
    {
        if (ItemList.Count > 1)
        {       //  コマの数が２以上ならフェードクロスを行う
            // Only the item's own tween reports back through finishFadein; its children fade over
            // the same time without callbacks.
            TweenAlpha tA = TweenAlpha.Begin(ItemList[dispIndex], fadeTime / 60f, 1f);
            tA.eventReceiver = this.gameObject;
            tA.callWhenFinished = "finishFadein";

            int childCount = ItemList[dispIndex].transform.childCount;
            if (childCount > 0)
            {
                for (int i = 0; i < childCount; i++)
                {
                    TweenAlpha.Begin(ItemList[dispIndex].transform.GetChild(i).gameObject, fadeTime / 60f, 1f);
                }
            }
            ItemList[dispIndex].SetActive(true);
            isCountEnable = false;
        }
        else if (ItemList.Count == 1)
        {   //  コマが一つしかなかったら常にそのコマの透明度を画面表示に変更（輝き動作用）
            // A lone item gets full alpha. Its children's TweenAlpha components are destroyed so
            // that no tween changes their alpha. An empty list does nothing.
            UIWidget tempW = ItemList[0].GetComponent<UIWidget>();
            if (tempW != null)
            {
                tempW.alpha = 1f;
            }
            ItemList[0].SetActive(true);

            int childCount = ItemList[0].transform.childCount;
            if (childCount > 0)
            {
                for (int i = 0; i < childCount; i++)
                {
                    UIWidget childW = ItemList[0].transform.GetChild(i).GetComponent<UIWidget>();
                    if (childW != null)
                    {
                        childW.alpha = 1f;
                    }
                    TweenAlpha childTA = ItemList[0].transform.GetChild(i).GetComponent<TweenAlpha>();
                    if (childTA != null)
                    {
                        Destroy(childTA);
                    }
                }
            }
        }
    }
    private void finishFadein()
    {
        isCountEnable = true;
        dispCount = 0;
    }
    private void finishFadeout()
    {
        ItemList[dispIndex].SetActive(false);
        dispIndex++;

        // Wraps to the start: with 3 items, index 2 becomes 3 and then 0.
        if (ItemList.Count <= dispIndex)
        {
            dispIndex = 0;
        }
        startAnimation();
    }
    private void Update()
    {
        if (isCountEnable)
        {
            dispCount++;
            // With dispTime 120, the fade-out starts on the 120th Update after the fade-in
            // finished.
            if (dispCount >= dispTime)
            {
                isCountEnable = false;
                TweenAlpha tA = TweenAlpha.Begin(ItemList[dispIndex], fadeTime / 60f, 0f);
                tA.eventReceiver = this.gameObject;

                int childCount = ItemList[dispIndex].transform.childCount;
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        TweenAlpha.Begin(ItemList[dispIndex].transform.GetChild(i).gameObject, fadeTime / 60f, 0f);
                    }
                }
                if (fadeMode == FadeMode.Normal)
                {
                    tA.callWhenFinished = "finishFadeout";
                }
                else
                {
                    // Fast mode starts the next item at once, so the two fades overlap. The
                    // outgoing item is not deactivated here.
                    dispIndex++;

                    if (ItemList.Count <= dispIndex)
                    {
                        dispIndex = 0;
                    }
                    startAnimation();
                }
            }
        }
    }
    
} // class CrossFadeObjectManager End

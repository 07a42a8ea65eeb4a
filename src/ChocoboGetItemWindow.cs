/*
 * Shows a popup for one obtained item, then flies it toward a target point and hands off to the
 * bag button. Initialize fills in the icon and name and starts a scale-in tween from zero. The
 * tween's finish callback starts a coroutine that waits a set number of frames. The coroutine then
 * hides the frame and name, tweens the object to MoveTo and plays the icon animation. When that
 * move tween finishes, the bag button plays its own animation and the popup destroys itself.
 */
using System.Collections;
using UnityEngine;
using static Define;

public class ChocoboGetItemWindow : MonoBehaviour
{
    public UIAtlas defaultIconAtlas;

    public float inAnimationTime;
    /// <summary>
    /// Number of frames the popup stays still after scaling in; the coroutine counts it down by one
    /// each frame.
    /// </summary>
    public int dispIconCountInit;
    public float moveAnimationTime;

    public UISprite window;
    public UISprite itemIcon;
    public UILabel itemName;
    public Animation iconAnimation;

    public ItemBoxButton bagData;

    private eItemType Type;
    private int Id;
    private Vector3 MoveTo;
    private int DispIconCount;

    public void Initialize(eItemType type, int id, Vector3 to)
    {
        this.Type = type;
        this.Id = id;
        this.MoveTo = to;

        this.itemIcon.atlas = this.getIconAtlas(this.Type);
        this.itemIcon.spriteName = MenuCommon.GetIconSprName((int)this.Type, this.Id);

        this.itemName.text = MenuCommon.GetItemName((int)this.Type, this.Id);

        // Scale starts at zero so the tween grows it to one over inAnimationTime.
        this.transform.localScale = Vector3.zero;
        TweenScale ts = TweenScale.Begin(this.gameObject, this.inAnimationTime, Vector2.one);
        ts.eventReceiver = this.gameObject;
        // The finish callback is a method name looked up on eventReceiver, so renaming
        // finishInAnimation silently breaks the chain.
        ts.callWhenFinished = "finishInAnimation";

        this.DispIconCount = this.dispIconCountInit;
    }

    private void finishInAnimation()
    {
        this.transform.localScale = Vector2.one;
        // Started by name, so the coroutine method must keep exactly this name.
        this.StartCoroutine("waitingDispCountEnd");
    }

    private IEnumerator waitingDispCountEnd()
    {
        // Each pass yields one frame. With dispIconCountInit of 30, the move starts about 30
        // frames after the scale-in ends. A value of 0 or less starts it at once.
        while (this.DispIconCount > 0)
        {
            --this.DispIconCount;
            yield return 0;
        }

        // 移動開始
        this.window.gameObject.SetActive(false);
        this.itemName.gameObject.SetActive(false);
        TweenPosition tp = TweenPosition.Begin(this.gameObject, this.moveAnimationTime, this.MoveTo);
        tp.method = UITweener.Method.EaseInOut;
        tp.eventReceiver = this.gameObject;
        // Same name-based callback as the scale tween; finishMoveAnimation must keep this name.
        tp.callWhenFinished = "finishMoveAnimation";
        this.iconAnimation.Play();
        yield break;
    }

    private void finishMoveAnimation()
    {
        // Pins the exact destination before the bag animation runs and the popup is destroyed.
        this.transform.localPosition = this.MoveTo;
        this.bagData.playGetAnimation();
        Destroy(this.gameObject);
    }

    private UIAtlas getIconAtlas(eItemType type)
    {
        // Any type not listed keeps the inspector-set default atlas; plate icons come from the
        // character atlas instead.
        UIAtlas atlas = this.defaultIconAtlas;

        switch (type)
        {
            case eItemType.plate:
                atlas = AssetLoader.GetCharaAtlas();
                break;
            case eItemType.weapon:
            case eItemType.ability:
            case eItemType.element:
            case eItemType.gil:
            case eItemType.gem:
            case eItemType.material:
            case eItemType.unitExtension:
            case eItemType.itemExtension:
            case eItemType.eP:
            case eItemType.mogNut:
            case eItemType.stock:
            case eItemType.ChocoboItem:
            case eItemType.ChocoboBuff:
                atlas = AssetLoader.GetItemAtlas();
                break;
        }

        return atlas;
    }
}

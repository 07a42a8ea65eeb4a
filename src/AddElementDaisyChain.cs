/*
 * Keeps a ring of category elements, linked through NextChain and BeforeChain, wrapping around
 * inside a draggable panel so that scrolling never runs out of elements. Each element's position
 * is read relative to the shared DraggablePanelObject. The static StartChain is where every ring
 * walk begins and where it ends. chainUpdate moves elements that leave the band between -400 and
 * 400 to the opposite end, spaced by ElementInterval. The find methods walk the same ring to pick
 * the centred element, the nearest one, or one by ElementType, and pushCategory starts a tween on
 * MainMenuScript that slides to the clicked element.
 */
using System;
using UnityEngine;

//機能増設要素のカテゴリ意を、データチェイン的に回せるようにする処理
public class AddElementDaisyChain : MonoBehaviour
{
    public static readonly float ElementInterval = 64.0f;     //カテゴリ要素の間隔値
    public static readonly float ElementRightBorder = 400.0f; //カテゴリ要素のPos値端（右端）
    public static readonly float ElementLeftBorder = -400.0f; //カテゴリ要素のPos値端（左端）

    /// <summary>
    /// When this is null, getRelativePositionX returns 0 for every element.
    /// </summary>
    public static GameObject DraggablePanelObject { get; set; }  //チェックする際に使う「DragPanelオブジェクト」　こいつの座標に応じて、チェックする箇所をずらす
    /// <summary>
    /// Every loop below starts here and stops only on coming back to it, so the ring must be closed
    /// through both NextChain and BeforeChain.
    /// </summary>
    public static AddElementDaisyChain StartChain { get; set; }  //チェックする際の目印　DataChainの起点

    public AddElementDaisyChain BeforeChain { get; set; }        //データチェーンの連携用。一個前のデータ
    public AddElementDaisyChain NextChain { get; set; }          //データチェーンの連携用。一個後のデータ

    /// <summary>
    /// Compared with the requested category in findCategoryObject.
    /// </summary>
    public int ElementType { get; set; }

    //データチェーン管理架の更新処理
    //要更新処理　移動処理のControlPanelにて
    public static void chainUpdate()
    {
        if (StartChain == null)
        {
            return;  //チェック開始位置が指定されてない時（データ初期時）には何もしない
        }

        if (!StartChain.gameObject.activeSelf)
        {
            return;  //まだ非表示時なので、処理しない
        }

        //右端のオブジェクトを探索する
        AddElementDaisyChain last_obj = StartChain;
        // Walks the whole ring once through BeforeChain, keeping the element with the largest
        // relative X.
        AddElementDaisyChain aft_obj = StartChain.BeforeChain;
        while (aft_obj != StartChain)
        {
            if (last_obj.getRelativePositionX() < aft_obj.getRelativePositionX())
            {
                last_obj = aft_obj;
            }
            aft_obj = aft_obj.BeforeChain;
        }

        //外にはみ出たら、一番端にループする
        aft_obj = last_obj;
        // Walks from the rightmost element through BeforeChain and places each element past the
        // right border one interval left of its NextChain, so an element moved earlier in the walk
        // becomes the anchor for the next. For example, with the panel at 0, an element at 420
        // whose NextChain is at -380 moves to -444.
        do
        {            
            if (aft_obj.getRelativePositionX() > ElementRightBorder)
            {
                //移動する　以前のカテゴリオブジェクトを参照して移動をおこなう（相対的に修正を行っているため、「子供化」開始と終了が正しい位置にあれば問題壱も起こらない）
                aft_obj.transform.localPosition = new Vector3(aft_obj.NextChain.transform.localPosition.x - AddElementDaisyChain.ElementInterval, 0.0f, 0.0f);
            }
            aft_obj = aft_obj.BeforeChain;
        }
        while (aft_obj != last_obj);

        //左端のオブジェクトを探索する
        AddElementDaisyChain first_obj = StartChain;
        // Same ring walk in the other direction through NextChain, keeping the element with the
        // smallest relative X.
        aft_obj = StartChain.NextChain;
        while (aft_obj != StartChain)
        {
            if (first_obj.getRelativePositionX() > aft_obj.getRelativePositionX())
            {
                first_obj = aft_obj;
            }
            aft_obj = aft_obj.NextChain;
        }

        //外にはみ出たら、一番端にループする
        aft_obj = first_obj;
        // Mirror of the right-side pass: each element below -400 is placed one interval right of
        // its BeforeChain, walking from the leftmost element through NextChain.
        do
        {
            if (aft_obj.getRelativePositionX() < ElementLeftBorder)
            {
                //移動する　以前のカテゴリオブジェクトを参照して移動をおこなう（相対的に修正を行っているため、「子供化」開始と終了が正しい位置にあれば問題壱も起こらない）
                aft_obj.transform.localPosition = new Vector3(aft_obj.BeforeChain.transform.localPosition.x + AddElementDaisyChain.ElementInterval, 0.0f, 0.0f);
            }
            aft_obj = aft_obj.NextChain;
        }
        while (aft_obj != first_obj);
    }

    //相対的なX座標の値を取得する
    public float getRelativePositionX()
    {
        // Stays 0 when no panel is set, so every element then counts as centred.
        float RelativePositionX = 0.0f;

        //目印の「DraggablePanel」をとっていないとだめよ。
        if (DraggablePanelObject != null)
        {
            Vector3 DragPanelPos = DraggablePanelObject.transform.localPosition;

            //ドラッグパネル自体とは直系の子供じゃないと無理よ　4/14
            RelativePositionX = DragPanelPos.x + this.gameObject.transform.localPosition.x;
        }

        return (RelativePositionX);
    }

    //マイクロマネージャ;中央にcategoryがあるのかを確認する
    public static GameObject findCenterCategory()
    {
        GameObject hit_category = null;

        //カテゴリオブジェクト経由で、カテゴリ配置　大体中央にあったらか確認する
        AddElementDaisyChain aft_obj = StartChain;
        do
        {
            float rpx = aft_obj.getRelativePositionX();
            // The first element in Next order from StartChain that lies within 2 units wins; if
            // none does, null is returned.
            if (Math.Abs(rpx) <= 2.0f)    //2.0fの誤差まで中央とみなす
            {
                hit_category = aft_obj.gameObject;
                break;      //一つ見つけたら終わり
            }
            aft_obj = aft_obj.NextChain;
        }
        while (aft_obj != StartChain);

        return(hit_category);
    }

    //中央に最も近いカテゴリオブジェクトを探す
    public static GameObject findNearCenterCategory()
    {
        GameObject hit_category;

        //カテゴリオブジェクト経由で、カテゴリ配置　大体中央にあったらか確認する
        AddElementDaisyChain aft_obj = StartChain;
        // Seeded with StartChain, so a result is always returned; because the test is <=, a later
        // element at an equal distance replaces an earlier one.
        float   check_pos = Math.Abs(aft_obj.getRelativePositionX());     //最短位置がわかる
        hit_category = aft_obj.gameObject;    //最短位置オブジェクト
        do
        {
            float rpx = aft_obj.getRelativePositionX();
            if (Math.Abs(rpx) <= check_pos)
            {
                check_pos = Math.Abs(rpx);
                hit_category = aft_obj.gameObject;
            }
            aft_obj = aft_obj.NextChain;
        }
        while (aft_obj != StartChain);

        return(hit_category);
    }

    //カテゴリ中央に必ずある：カテゴリオブジェクトを返すという事なので、手動で指定してのデータ取得も可能であったりする
    public static GameObject findCategoryObject(int category)
    {
        GameObject hit_category;

        //カテゴリオブジェクト経由で、カテゴリ配置　大体中央にあったらか確認する
        AddElementDaisyChain aft_obj = StartChain;
        // If no ElementType matches, the StartChain element is returned.
        hit_category = aft_obj.gameObject;    //最短位置オブジェクト
        do
        {
            if (aft_obj.ElementType == category)
            {
                hit_category = aft_obj.gameObject;
                break;
            }
            aft_obj = aft_obj.NextChain;
        }
        while (aft_obj != StartChain);

        return(hit_category);
    }

    //クリックしたら、カテゴリ（今のフィルター）を更新させるよ。
    private void pushCategory()
    {
        // Runs only when no slide animation object exists yet and this element is not already the
        // centre element.
        if ((MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().MysticElementAnimationObject == null) && (MainMenuScript.ElementCenterObject != this.gameObject))
        {
            //カテゴリの描画幅すら変数化が微妙だったので、レイヤーパネルから取得する処理
            GameObject go_drag_panel = DraggablePanelObject;
            UIPanel    layer_panel   = go_drag_panel.GetComponent<UIPanel>();
            UIDraggablePanel drag_panel = go_drag_panel.GetComponent<UIDraggablePanel>();

            //レイヤーパネルのクリッピング範囲を確認
            Vector4 clip_range = layer_panel.clipRange;

            //Mystic_Elementアニメーション中止させ（centerpointオブジェクトの差し替え）
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().MysticElementAnimationObject = new GameObject("filter_anim_object");
            // The helper object starts at the clip range X, which is the panel's visible centre,
            // and tweens in 0.1 seconds to this element's local X; when it finishes,
            // finishMysticElementAnim is called on MainMenuScriptObject.
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().MysticElementAnimationObject.transform.localPosition = new Vector3(clip_range.x, 0.0f, 0.0f);
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().MysticElementAnimationObject.transform.localScale = Vector3.one;

            TweenPosition tween_mystic = TweenPosition.Begin(MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().MysticElementAnimationObject, 0.1f, new Vector3(this.transform.localPosition.x, 0.0f, 0.0f));
            tween_mystic.eventReceiver = MainMenuScript.MainMenuScriptObject;
            tween_mystic.callWhenFinished = "finishMysticElementAnim";
            MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().MysticElementAnimatonMagnitude = this.transform.localPosition.x;    //アニメーションする値分を算出。値を送っておく。終了時にアニメーション完了

            //ドラッグパネルの速度を止める
            drag_panel.currentMomentum = Vector3.zero;
        }
    }
}

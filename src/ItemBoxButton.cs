/*
 * Controls the item box button: its tap collider, the bag sprite that switches between normal and
 * full, and two one-shot animations. Each play method shows its overlay icon and starts the clips
 * plus a coroutine that polls every frame until they stop, then hides the overlay.
 */
using UnityEngine;
using System.Collections;

using AppMap = GameParameters.AppMap;

public class ItemBoxButton : MonoBehaviour
{
    public ItemTemplateEnabledManager enabledManager;
    public BoxCollider buttonCollider;
    public UISprite bagIcon;
    public Animation bagGetAnim;
    public UISprite frameGetAnimIcon;
    public Animation frameGetAnim;
    public ParticleSystem getEffect;
    public UISprite fullBagAnimIcon;
    public Animation fullBagAnim;

    public static readonly string NormalBag = "ChokcoDun_ItemBox_0";
    public static readonly string FullBag = "ChokcoDun_ItemBox_1";

    void OnEnable ()
    {
        // Hides the get overlay on every enable, since a coroutine waiting to hide it stops when
        // the object is disabled.
        frameGetAnimIcon.gameObject.SetActive (false);
    }

    public void setEnabled (bool enabled)
    {
        buttonCollider.enabled = enabled;
    }

    public void updateBagIcon (bool is_full)
    {
        bagIcon.spriteName = is_full ? ItemBoxButton.FullBag : ItemBoxButton.NormalBag;
    }

    public void playGetAnimation ()
    {
        frameGetAnimIcon.gameObject.SetActive (true);
        frameGetAnim.Play ();
        bagGetAnim.Play ();
        getEffect.Play ();
        // Only the two clips are waited on; the particle effect is not.
        StartCoroutine ("waitingGetAnimationEnd");
    }

    private IEnumerator waitingGetAnimationEnd ()
    {
        while (frameGetAnim.isPlaying || bagGetAnim.isPlaying) {
            yield return 0;
        }
        frameGetAnimIcon.gameObject.SetActive (false);
    }

    public void playFullAniamtion ()
    {
        fullBagAnimIcon.gameObject.SetActive (true);
        fullBagAnim.Play ();
        StartCoroutine ("waitingFullAnimationEnd");
    }

    private IEnumerator waitingFullAnimationEnd ()
    {
        while (fullBagAnim.isPlaying) {
            yield return 0;
        }
        fullBagAnimIcon.gameObject.SetActive (false);
    }

}

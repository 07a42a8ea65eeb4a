/*
 * Spawns item-get popups from a template and can clear them all. On first use it converts the move
 * target's local position into the coordinate space of this object's parent and caches it. Each
 * dispAnimation clones the template under listParent at windowPosition and gives the popup that
 * cached point as its destination.
 */
using UnityEngine;

public class ChocoboGetItemWindowManager : MonoBehaviour
{
    public Vector3 windowPosition;
    public GameObject listParent;
    public ChocoboGetItemWindow windowTemplate;

    public Transform moveToTarget;
    /// <summary>
    /// The conversion runs only once, so later moves of moveToTarget are not picked up.
    /// </summary>
    private bool isInitialized = false;
    private Vector3 moveTo;

    public void Initialize()
    {
        if(!this.isInitialized)
        {
            this.isInitialized = true;

            // A temporary object placed at the target in the target's parent space is reparented,
            // which keeps its world position. Its new localPosition is therefore the same point
            // expressed in this object's parent space.
            GameObject obj = new GameObject("pos_exchange");
            obj.transform.parent = this.moveToTarget.parent;
            obj.transform.localPosition = this.moveToTarget.localPosition;
            obj.transform.parent = this.transform.parent;

            this.moveTo = obj.transform.localPosition;
            Destroy(obj);
        }
    }

    public void dispAnimation(int type, int id)
    {
        this.Initialize();

        GameObject obj = GameObject.Instantiate(this.windowTemplate.gameObject) as GameObject;
        obj.transform.parent = this.listParent.transform;
        obj.transform.localPosition = this.windowPosition;
        obj.transform.localScale = Vector3.one;
        // Initialize runs before the clone is activated, so the scale tween is already set up when
        // the popup first shows.
        obj.GetComponent<ChocoboGetItemWindow>().Initialize((Define.eItemType)type, id, this.moveTo);
        obj.gameObject.SetActive(true);
    }

    public void clearAnimation()
    {
        int count = this.listParent.transform.childCount;

        // Destroys every child, including popups mid-tween, so their finish callbacks never reach
        // the bag button.
        for (int i = count - 1; i >= 0; --i)
        {
            Destroy(this.listParent.transform.GetChild(i).gameObject);
        }
    }
}

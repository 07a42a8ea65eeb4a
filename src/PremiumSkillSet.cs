/*
 * Fills a premium skill card with icon, name, speed, memento label and description.
 */
using UnityEngine;

using AppMap = GameParameters.AppMap;

public class PremiumSkillSet : MonoBehaviour
{
    public UISprite skillIcon;
    public UILabel skillName;
    public UILabel speedText;
    public AutoScaleLabel mementoText;
    public UILabel skillText;

    public void Initialize (int memento, string name, string speed, string info)
    {
        // memento names the icon sprite, e.g. 3 gives Menu_MeIcon_3, and indexes
        // Define.MementoStr, so it must be a valid index there.
        skillIcon.spriteName = string.Format ("Menu_MeIcon_{0}", memento);
        skillName.text = name;
        speedText.text = speed;
        mementoText.setString (Define.MementoStr [memento]);
        skillText.text = info;
    }
}

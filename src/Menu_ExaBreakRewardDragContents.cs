/*
 * Fills one list row from a BreakRewardData entry: its name and number, its break date and an
 * animated monster sprite. It keeps the entry so that a click on the row can pass it to the
 * Menu_ExaBreakReward on parent.
 */
using UnityEngine;

public class Menu_ExaBreakRewardDragContents : MonoBehaviour
{
	public UILabel monsterName;
	public UILabel battleTime;
	public GameObject sss_monster;
	public GameObject parent;
	
	private Menu_ExaBattlia.BreakRewardData breakReward;
	
	public void setData(Menu_ExaBattlia.BreakRewardData breakreward)
	{
		breakReward = breakreward;
		
		monsterName.text = "[ffd200]"+breakreward.monDat.name+" "+breakreward.No;
		battleTime.text = "撃破日時 " + breakreward.breakDate.ToString(2);
		
		// The sprite uses the gid of this row's monster.
		Material mat1 = AssetLoader.GetMonsterMaterial(breakreward.monDat.gid);
		// Each row animates its own copy of the loaded material and does not share that instance.
		Material mat2 = (Material)Instantiate(mat1);
		
		var ssa1 = sss_monster.GetComponent<SsAnimMgr>();
		ssa1.Initialize(mat2);
		ssa1.ChangeAnim(0,true,false);
		
		mat1 = null;
		mat2 = null;
	}
	
	private void ClickItem()
	{
		parent.GetComponent<Menu_ExaBreakReward>().ClickListItem(breakReward);
	}
}

/*
 * Fills one list row from a MatchingMonster entry: its name and number, its current and maximum
 * HP, its battle time limit and an animated sprite. It keeps the entry so that a click on the row
 * can pass it to the Menu_ExaChangeMonster on parent.
 */
using UnityEngine;

public class Menu_ExaChangeMonsterDragContents : MonoBehaviour
{
	public UILabel monsterName;
	public UILabel hp;
	public UILabel battleTime;
	public GameObject sss_monster;
	public GameObject parent;
	
	private Menu_ExaBattlia.MatchingMonster mMonster;
	
	public void setData(Menu_ExaBattlia.MatchingMonster m_monster)
	{
		mMonster = m_monster;
		
		monsterName.text = "[ffd200]"+m_monster.monDat.name+" "+m_monster.No;
		hp.text = m_monster.hp.ToString()+"/"+m_monster.hp_max.ToString();
		// Seconds are padded to two digits, so 3 minutes 5 seconds shows as 3分05秒.
		battleTime.text = "[ff0000]バトル時間 " + m_monster.limitTime.minute.ToString()+"分"+m_monster.limitTime.second.ToString("00")+"秒";
		
		// The material comes from this row's monster's gid.
		Material mat1 = AssetLoader.GetMonsterMaterial(m_monster.monDat.gid);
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
		parent.GetComponent<Menu_ExaChangeMonster>().ClickListItem(mMonster);
	}
}

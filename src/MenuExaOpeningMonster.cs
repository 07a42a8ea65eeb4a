/// <summary>
/// Shows one monster from GameResData.exaData.monsterList at a time with its number, name, HP and
/// the battle time, and switches between monsters with a shrink-then-grow animation. mState is 0
/// when idle, 1 while shrinking and 2 while growing. OnCursorR and OnCursorL change nowMonsterId
/// with wraparound, update the dot icons, and start the shrink. When the scale reaches zero,
/// SetMonsterData loads the new monster and it grows back. While idle with several monsters, a
/// three-second countdown silently advances to the next one.
/// </summary>
public class MenuExaOpeningMonster : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The auto-change delay in 60-per-second units: 180 is three seconds.
	/// </summary>
	private const float c_AutoChangeDefault = 180f;

	public UILabel textMonsterId;

	public UILabel textNowHp;

	public UILabel textMaxHp;

	public UILabel textTimeMin;

	public UILabel textTimeSec;

	public UILabel textMonsterName;

	public UnityEngine.GameObject gobjEnemy;

	public UnityEngine.GameObject[] gobjMonsterPoint;

	public UnityEngine.GameObject gobjCursorR;

	public UnityEngine.GameObject gobjCursorL;

	private float mScale;

	private int mState;

	private bool mIsAutoChange;

	private float mAutoChangeCnt;

	private int nowMonsterId;

	private bool mIsPlaySe = true;

	private void Start()
	{
		this.nowMonsterId = 0;
		this.SetMonsterData(this.nowMonsterId);
		for (int i = 0; i < this.gobjMonsterPoint.Length; i++)
		{
			this.gobjMonsterPoint[i].SetActive(false);
		}
		this.mIsAutoChange = true;
		// With a single monster the cursors are hidden, auto change is off, and no dot icons are
		// shown.
		if (GameResData.exaData.monsterList.Count == 1)
		{
			this.gobjCursorR.SetActive(false);
			this.gobjCursorL.SetActive(false);
			this.mIsAutoChange = false;
		}
		else
		{
			// Centres the dots 30 units apart. With 3 monsters the first is at -(45-15) = -30,
			// giving -30, 0 and 30; with 4 they sit at -45, -15, 15 and 45. gobjMonsterPoint needs
			// at least as many entries as there are monsters.
			int num = -(GameResData.exaData.monsterList.Count * 30 / 2 - 15);
			for (int j = 0; j < GameResData.exaData.monsterList.Count; j++)
			{
				this.gobjMonsterPoint[j].SetActive(true);
				this.gobjMonsterPoint[j].transform.localPosition = new UnityEngine.Vector3((float)num, 12f, -10f);
				num += 30;
			}
			this.SetPointIcon(this.nowMonsterId);
		}
		this.mState = 0;
		this.mAutoChangeCnt = 180f;
	}

	private void Update()
	{
		switch (this.mState)
		{
		case 1:
			this.mScale -= 0.35f;
			if (this.mScale < 0f)
			{
				this.mScale = 0f;
				this.SetMonsterData(this.nowMonsterId);
				this.mState = 2;
			}
			this.gobjEnemy.transform.localScale = new UnityEngine.Vector3(this.mScale, this.mScale, 1f);
			break;
		case 2:
			this.mScale += 0.35f;
			if (this.mScale > 1f)
			{
				this.mScale = 1f;
				// The tween runs from 0 to 1, so reloading here restores the monster's own
				// menuSize scale.
				this.SetMonsterData(this.nowMonsterId);
				this.mState = 0;
				break;
			}
			this.gobjEnemy.transform.localScale = new UnityEngine.Vector3(this.mScale, this.mScale, 1f);
			break;
		default:
			if (this.mIsAutoChange)
			{
				// Scaled by deltaTime, so the countdown lasts three seconds whatever the frame
				// rate.
				this.mAutoChangeCnt -= UnityEngine.Time.deltaTime * 60f;
				if (this.mAutoChangeCnt <= 0f)
				{
					// The sound flag is cleared around the call so automatic switches play no
					// sound.
					this.mIsPlaySe = false;
					this.OnCursorR();
					this.mIsPlaySe = true;
					this.mAutoChangeCnt = 180f;
				}
			}
			break;
		}
	}

	private void SetPointIcon(int activeId)
	{
		for (int i = 0; i < GameResData.exaData.monsterList.Count; i++)
		{
			// Every dot is set to the inactive sprite first, then only the current one is
			// highlighted.
			this.gobjMonsterPoint[i].GetComponent<UISprite>().spriteName = "Menu_Exa_MultiMonster_0";
		}
		this.gobjMonsterPoint[activeId].GetComponent<UISprite>().spriteName = "Menu_Exa_MultiMonster_1";
	}

	private void SetMonsterData(int id)
	{
		int monsterDataId = GameResData.exaData.monsterList[id].id;
		UnityEngine.Material material = AssetLoader.GetMonsterMaterial(monsterDataId);
		if (material == null)
		{
			// Falls back to a bundled material named by the id padded to three digits, so id 7
			// loads "Mon_007".
			material = (UnityEngine.Resources.Load("Monster/BasicMaterial/Mon_" + monsterDataId.ToString("000")) as UnityEngine.Material);
		}
		// Instantiate gives the character its own copy of the material rather than the shared
		// asset.
		UnityEngine.Material mat = UnityEngine.Object.Instantiate(material) as UnityEngine.Material;
		CharaMgr componentInChildren = this.gobjEnemy.GetComponentInChildren<CharaMgr>();
		componentInChildren.SetActive(false);
		componentInChildren.SetAnimOfs(0);
		componentInChildren.SetMaterial(mat);
		float num = GameResData.exaData.monsterList[id].menuSize;
		this.gobjEnemy.transform.localScale = new UnityEngine.Vector3(num, num, 1f);
		componentInChildren.ChangeSsAnim(CharaMgr.eCharaStat.Stand, true);
		this.textMonsterId.text = GameResData.exaData.monsterList[id].no;
		int hp = GameResData.exaData.monsterList[id].hp;
		int hpMax = GameResData.exaData.monsterList[id].hpMax;
		this.textMaxHp.text = hpMax.ToString();
		this.textNowHp.text = hp.ToString();
		int battleTime = GameResData.exaData.battleTime;
		// Splits battleTime by 60: 125 shows "2" and "05".
		int num2 = battleTime / 60;
		int num3 = battleTime % 60;
		this.textTimeMin.text = num2.ToString();
		this.textTimeSec.text = num3.ToString("00");
		this.textMonsterName.text = GameResData.exaData.monsterList[id].name;
	}

	private void SetChangeStart()
	{
		this.gobjEnemy.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		this.mScale = 1f;
		this.mState = 1;
	}

	private void OnCursorR()
	{
		this.nowMonsterId++;
		if (this.nowMonsterId >= GameResData.exaData.monsterList.Count)
		{
			this.nowMonsterId = 0;
		}
		this.SetChangeStart();
		this.SetPointIcon(this.nowMonsterId);
		// A manual switch restarts the countdown, so an automatic switch does not follow soon
		// after.
		this.mAutoChangeCnt = 180f;
		if (this.mIsPlaySe)
		{
			SoundDrv.PlaySe("se1001");
		}
	}

	private void OnCursorL()
	{
		this.nowMonsterId--;
		if (this.nowMonsterId < 0)
		{
			// Moving left from the first monster wraps to the last.
			this.nowMonsterId = GameResData.exaData.monsterList.Count - 1;
		}
		this.SetChangeStart();
		this.SetPointIcon(this.nowMonsterId);
		this.mAutoChangeCnt = 180f;
		if (this.mIsPlaySe)
		{
			SoundDrv.PlaySe("se1001");
		}
	}
}

/*
 * Manages a pool of effect objects kept as children of this GameObject, each carrying an
 * AttackEffect component. Initialize caches the children in gobjChild and mChildNum, adding and
 * initializing AttackEffect where needed. Most other methods loop over that cache and forward the
 * call to one child, either the first that accepts the request or the first whose name contains a
 * given string. JoinAbility instantiates ability prefabs under a given parent, but a new child
 * joins the cached loops only after Initialize runs again. IsEnableAbility reads the live
 * transform children instead of the cache.
 */
using UnityEngine;

public class AttackEffectController: MonoBehaviour {
	/// <summary>
	/// Passed to each AttackEffect's Initialize as its second argument.
	/// </summary>
	public GameObject gobjChara;

	/// <summary>
	/// Children as they were when Initialize last ran. mChildNum bounds every loop, and
	/// DestroyChild sets it to zero so later loops do nothing.
	/// </summary>
	GameObject[] gobjChild;
	int mChildNum;

	/// <summary>
	/// Kept so DebugAddEffect can rerun Initialize with the same player.
	/// </summary>
	GameObject playerTmp;

	/// <summary>
	/// 初期設定
	/// </summary>
	public void Initialize( GameObject player ) {
		playerTmp = player;
		//子供の数を取得
		mChildNum = gameObject.transform.childCount;
		//子供オブジェクトごとに管理
		gobjChild = new GameObject[ mChildNum ];
		for( int i = 0;i < mChildNum;i ++ ) {
			gobjChild[i] = gameObject.transform.GetChild(i).gameObject;
			AttackEffect ae = gobjChild[i].GetComponent<AttackEffect>();
			// Children that lack AttackEffect get one before the initialization check below.
			if ( ae == null ) {
				gobjChild[i].AddComponent<AttackEffect>();
			}
			// Every cached child is activated. Initialize is skipped for effects that already
			// report IsInitialize, so a second call does not initialize them twice.
			gobjChild[i].SetActive( true );
			if (!gobjChild[i].GetComponent<AttackEffect>().IsInitialize()) {
				gobjChild[i].GetComponent<AttackEffect>().Initialize(player, gobjChara);
			}
		}
	}


	/// <summary>
	/// 使用するキャラを設定
	/// </summary>
	public void SetCharacter( GameObject chara ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Re-reads each child from the transform by index and activates it before forwarding
			// the call. This relies on mChildNum from the last Initialize.
			gobjChild[i] = gameObject.transform.GetChild(i).gameObject;
			gobjChild[i].SetActive( true );
			gobjChild[i].GetComponent<AttackEffect>().SetCharacter( chara );
		}
	}


	/// <summary>
	/// 再生を開始
	/// </summary>
	public void Set( string str, Vector3 targetTrans, Vector3 transOfs, bool isAnimTrans = false, bool isLeft = false ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Offers the request to each child in order, so earlier children take priority. The
			// first child whose Set returns true ends the search. The fifth argument is always
			// false here. If no child accepts, only a log line is written.
			bool b = gobjChild[i].GetComponent<AttackEffect>().Set( str, targetTrans, transOfs, isAnimTrans, false, isLeft );
			if ( b ) {
				return;
			}
		}
		Utility.Log( "Error Effect:" + str + " none" );
	}


	/// <summary>
	/// 空いてるエフェクトで見つかったら再生を開始
	/// </summary>
	public void SetFree( string str, Vector3 targetTrans, Vector3 transOfs, bool isAnimTrans = false, bool isLeft = false  ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Only children whose AttackEffect is not active and enabled are tried, whereas Set
			// asks every child.
			if ( !gobjChild[i].GetComponent<AttackEffect>().isActiveAndEnabled ) {
				bool b = gobjChild[i].GetComponent<AttackEffect>().Set( str, targetTrans, transOfs, isAnimTrans, false, isLeft );
				if ( b ) {
					return;
				}
			}
		}
		Utility.Log( "Error Effect:" + str + " none" );
	}


	/// <summary>
	/// 一致すればターゲットに子フォルダで入れる
	/// </summary>
	public void SetParent( string str, GameObject target = null, bool isLeft = false ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			// The match is a substring test, so "Ability_001" also matches a child named
			// "Ability_0010" or "Ability_001(Clone)".
			if ( gobjChild[i].name.IndexOf( str ) >= 0 ) {
				// Only the first matching child is handled. Whatever SetStartRoot returns, i is
				// set to mChildNum to end the loop, and a false result also triggers SetAll.
				bool b = gobjChild[i].GetComponent<AttackEffect>().SetStartRoot( isLeft, target );
				if ( !b ) {
					gobjChild[i].GetComponent<AttackEffect>().SetAll();
					i = mChildNum;
				} else {
					i = mChildNum;
				}
			}
		}
	}

	public struct ReceiveData {
		public string	str;
		public int		num;
		public Vector2	point;
		public int		masterAbiId;
		public GameObject	gobjSender;
	}


	/// <summary>
	/// エフェクトの追加位置を設定
	/// </summary>
	public void SetExData( string str, int x, int y ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			if ( gobjChild[i].name.IndexOf( str ) >= 0 ) {
				// Moves the first matching child to local position (x, y, 0). For example, 12 and
				// -4 give (12, -4, 0).
				gobjChild[i].transform.localPosition = new Vector3( x, y, 0f );
				break;
			}
		}
	}


	/// <summary>
	/// エフェクトのエリア可否設定
	/// </summary>
	public void SetArea( string str, int area ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			if ( gobjChild[i].name.IndexOf( str ) >= 0 ) {
				AttackEffect at = gobjChild[i].GetComponent<AttackEffect>();
				int b = 0;
				// Any nonzero area, negatives included, turns the effect area on. Only 0 turns it
				// off.
				if ( area == 0 ) {
					b = 0;
				} else {
					b = 1;
				}
				at.SetEffectArea( b == 1 );

				break;
			}
		}
	}


	/// <summary>
	/// 1つ起動する
	/// </summary>
	public void SetOne( string str, Vector3 setTrans, string childStr = "" ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			if ( gobjChild[i].name.IndexOf( str ) >= 0 ) {
				// Only the first child whose name contains str receives SetOne. Nothing happens if
				// no child matches.
				gobjChild[i].GetComponent<AttackEffect>().SetOne( setTrans, childStr );
				return;
			}
		}
	}


	/// <summary>
	/// エフェクト終了状態を設定
	/// </summary>
	public void SetAnimEnd() {
		for( int i = 0;i < mChildNum;i ++ ) {
			gobjChild[i].GetComponent<AttackEffect>().SetAnimEnd( true );
		}
	}


	/// <summary>
	/// 座標オフセット設定
	/// </summary>
	public void SetPositionOfs( float x, float y ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			gobjChild[i].GetComponent<AttackEffect>().SetPositionOfs( x, y );
		}
	}


	/// <summary>
	/// 子供削除
	/// </summary>
	public void DestroyChild() {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Each child is activated before its DestroyChild call. Afterwards mChildNum is 0, so
			// all cached loops are skipped until Initialize runs again.
			gobjChild[i].SetActive( true );
			gobjChild[i].GetComponent<AttackEffect>().DestroyChild();
		}
		mChildNum = 0;
	}


	/// <summary>
	/// 該当エフェクトが入っているか
	/// </summary>
	public bool DebugIsSetEffect( int type, int id ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Builds a zero-padded name: type 3 with id 12 gives
			// "Job_WeaponEffect_03_012_Control". Returns true as soon as any child reports it.
			bool b = gobjChild[i].GetComponent<AttackEffect>().IsSetEffect( "Job_WeaponEffect_" + type.ToString("00") + "_" + id.ToString("000") + "_Control" );
			if ( b ) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// デバッグ追加用
	/// </summary>
	public void DebugAddEffect( GameObject gobj ) {
		// Rebuilds the cache from the current children, using the player stored by the last
		// Initialize.
		Initialize( playerTmp );
	}


	/// <summary>
	/// 再生中か
	/// </summary>
	public bool IsPlaying() {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Checks activeSelf of the child GameObject, so any active child counts as playing.
			if ( gobjChild[i].activeSelf ) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// 座標設定
	/// </summary>
	public void SetPosition( Vector3 setPos ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			if ( !gobjChild[i].activeSelf ) {
				continue;
			}
			gobjChild[i].GetComponent<AttackEffect>().SetTranslateAll( setPos );
		}
	}


	/// <summary>
	/// アニメで使用する座標を取得
	/// </summary>
	public Vector3 GetActiveAnimPosition() {
		for( int i = 0;i < mChildNum;i ++ ) {
			if ( !gobjChild[i].activeSelf ) {
				continue;
			}
			// Only the first active child is asked. Vector3.zero is returned when no child is
			// active.
			return gobjChild[i].GetComponent<AttackEffect>().GetPlayerAnimPosition();
		}
		return Vector3.zero;
	}


	/// <summary>
	/// アビリティエフェクトを読み込んで登録
	/// </summary>
	public string JoinAbility( int id, Define.eAbilityType type, GameObject parentObj ) {
		// An id of -1 returns null without loading anything.
		if ( id == -1 ) {
			return null;
		}

		GameObject	gobj;
		string path;
		string str;

		// Each type maps to a Resources path prefix and a name prefix. For command with id 5, the
		// prefab path is "AbilityPrefab/Ability_005" and the returned name is "Ability_005".
		if( type == Define.eAbilityType.command ) {
			path = "AbilityPrefab/Ability_";
			str = "Ability_" + id.ToString("000");
		} else if ( type == Define.eAbilityType.summon ) {
			path = "AbilityPrefab/Summon_";
			str = "Summon_" + id.ToString("000");
		} else if ( type == Define.eAbilityType.monster ) {
			path = "Monster/SpAttackEffectPrefab/Mon_SpAttack_";
			str = "Mon_SpAttack_" + id.ToString("000");
		} else if ( type == Define.eAbilityType.magicCombo ) {
			path = "AbilityPrefab/Ability_Mc_";
			str = "Ability_Mc_" + id.ToString("000");
		} else {
			Utility.Log( "Error Ability NoType" + type );
			return null;
		}

		//登録済みの場合はそのまま返す
		if ( IsEnableAbility( str ) ) {
			return str;
		}
		gobj = Resources.Load( path + id.ToString("000") ) as GameObject;
		if ( gobj == null ) {
			Utility.Log( "Error Data" + path + id.ToString("000") );
			return null;
		}
		// Unity names the clone with a "(Clone)" suffix, which the substring checks still match.
		// The clone gets unit scale and a zero offset under parentObj and starts inactive.
		GameObject tmp = GameObject.Instantiate( gobj ) as GameObject;
		tmp.transform.parent = parentObj.transform;
		tmp.transform.localScale = Vector3.one;
		tmp.transform.localPosition = Vector3.zero;
		tmp.SetActive( false );
		gobj = null;

		return str;
	}


	/// <summary>
	/// アビリティ名取得
	/// </summary>
	public string GetAbilityName( int id, Define.eAbilityType type ) {
		// Uses the same name mapping as JoinAbility but loads nothing.
		if( type == Define.eAbilityType.command ) {
			return "Ability_" + id.ToString("000");
		} else if ( type == Define.eAbilityType.summon ) {
			return "Summon_" + id.ToString("000");
		} else if ( type == Define.eAbilityType.monster ) {
			return "Mon_SpAttack_" + id.ToString("000");
		} else if ( type == Define.eAbilityType.magicCombo ) {
			return "Ability_Mc_" + id.ToString("000");
		} else {
			Utility.Log( "Error Ability NoType" + type );
			return null;
		}
	}


	/// <summary>
	/// マテリアルを変更
	/// </summary>
	public void SetMaterial( Material mat ) {
		for( int i = 0;i < mChildNum;i ++ ) {
			// Only active children get the material, and the two further arguments are null.
			if( gobjChild[i].activeSelf ) {
				gobjChild[i].GetComponent<AttackEffect>().SetMaterial( mat, null, null );
			}
		}
	}


	/// <summary>
	/// エフェクト読み込み済み確認
	/// </summary>
	public bool IsEnableAbility( string str ) {
		// Walks the live transform rather than gobjChild, so it also sees objects added since the
		// last Initialize.
		foreach( Transform t in gameObject.transform ) {
			if ( t.gameObject.name.IndexOf( str ) >= 0 ) {
				return true;
			}
		}
		return false;
	}
}

//EOF

/*
 * Shows a recovery number whose digits appear one after another, then hides it after a fixed time.
 * SetNumber places and hides each digit and schedules its reveal in mSetCnt. Update counts those
 * timers down in frame units at 60 per second, plays each digit's animation as it appears, and
 * hides the object after 90 units.
 */
using UnityEngine;

public class RecoveryNum : MonoBehaviour
{
    const int c_NumSize = 32;
    
    public GameObject[] gobjDamageNum;
    private float[] mSetCnt;

    float mHideCnt;

    bool mIsActive;

    // Use this for initialization
    public void Initialize()
	{
        int fNumSum = gameObject.transform.childCount;
        // One timer per child, indexed together with gobjDamageNum, so there must be at least as
        // many children as digit objects.
        mSetCnt = new float[ fNumSum ];

        mIsActive = false;
    }

    public bool IsActive()
	{
        return mIsActive;
    }

    public void Set( Vector3 trans, int damageNum, bool isOne )
    {
        SetNumber( trans, damageNum, isOne );
        mIsActive = true;
    }

    private void SetNumber( Vector3 trans, int damageNum, bool isOne )
    {
        gameObject.SetActive( true );

        int num = 0;

        int nDamageNumLen = damageNum.ToString().Length;
        int Surplusnum = ( nDamageNumLen <= 0 ) ? 0 : nDamageNumLen - 1;

        int nvalue = c_NumSize / 2; //1文字ずつずらす
        int nAddpos = nvalue * Surplusnum;

        trans.x += nAddpos;

        foreach ( var num1 in gobjDamageNum ) 
        {
            if ( damageNum == 0 && num != 0 ) 
            {
                //カウント表示の終わり
                num1.SetActive( false );
                ++num;
                continue;
            }

            int nModNum = damageNum % 10;
            
            num1.transform.localPosition = trans;
            //NGUIはy座標が上。xはそのままだから注意！

            trans.x -= c_NumSize;
            num1.SetActive( true );

            UISprite uiSprite = num1.GetComponentInChildren< UISprite >();
            uiSprite.spriteName = "Bat_DamageNum_" + nModNum.ToString( "00" );
            
            num1.SetActive( false );

            damageNum /= 10;
            // Stagger: the lowest digit appears after 1 frame, then the next after 3, 5 and so on,
            // so the number appears from right to left.
            mSetCnt[ num ] = ( num * 2 ) + 1;        //表示時のずれタイミング
            ++num;            
        }
    }

    // Update is called once per frame
    public void Update()
	{
        if ( !mIsActive ) 
        {
            return;
        }

		for( int i = 0; i < mSetCnt.Length; ++i )
		{
			if ( mSetCnt[i] > 0 ) 
			{
				// Scaling by 60 counts in frames at 60 fps whatever the real frame rate; at 30 fps
				// each update removes 2.
				mSetCnt[i] -= Time.deltaTime * 60;
				if ( mSetCnt[i] <= 0 ) 
                {
					gobjDamageNum[i].SetActive(true);
					gobjDamageNum[i].GetComponentInChildren<Animation>().Play("RecoveryNumber");
	                mSetCnt[i] = 0;
	            }
	        }
	    }
		

		//マイフレームの処理
        mHideCnt += Time.deltaTime * 60;
        if ( mHideCnt >= 90 ) 
        {
            mIsActive = false;
            mHideCnt = 0;
            gameObject.SetActive( false );
		}

        return;
	}
}

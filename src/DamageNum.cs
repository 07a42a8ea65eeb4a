/*
 * Shows a floating damage number built from one sprite object per digit. The number counts up from
 * zero to the hit's total and then fades out, and a value of -1 shows a miss marker instead. Set
 * starts a display and AddDamage can raise the total while it runs. Update moves it each frame
 * through counting, an idle wait and the end animation before hiding the object. Weak and resist
 * hits briefly add an arrow and a tint.
 */
using UnityEngine;

public class DamageNum : MonoBehaviour
{
	/// <summary>
	/// Frames the arrows and tint stay before Update hides them and restores the normal colour.
	/// </summary>
	const int c_ArrowDispFrame = 20;
    /// <summary>
    /// Horizontal spacing between digit objects; UpdateNum also shifts the number right by half of
    /// it per extra digit to keep it centred.
    /// </summary>
    const int c_NumSize = 24;
    
    public Color colorNormal = new Color( 1f, 1f, 1f, 1f );        
    public Color colorWeak = new Color( 1f, 0.43f, 0f, 1f );   
    public Color colorResist = new Color( 0f, 0.82f, 1f, 1f ); 
    public Color colorPoison = new Color( 0f, 0.7f, 0f, 1f );   
    public Color colorLight = new Color( 1f, 1f, 0f, 1f );   

    public GameObject gobjArrowUp;
    public GameObject gobjArrowDown;
    int mArrowCnt;
    DamageController.eDamageResultType mNowDamageType;

    public GameObject gobjMiss;
    /// <summary>
    /// Digit objects ordered from the lowest digit up; Update waits on the Animation under the
    /// first one before hiding everything.
    /// </summary>
    public GameObject[] gobjDamageNum;

    /// <summary>
    /// Frames the finished number waits after counting reaches the total before the fade animation
    /// starts; SetOut writes mHideCnt relative to this.
    /// </summary>
    const int c_HideCnt =  75;
    int mHideCnt;

    bool mIsActive;
    bool mIsMiss;
    bool mIsEnd;

    int mDamageNum;
    int mDispNum;
    int mCountNum;        //ダメージの上がる数値

    int mMissCnt;
    Vector3 mBaseTrans;

    // Use this for initialization
    public void Initialize()
	{
        mIsActive = false;
    }

    public bool IsActive()
	{
        return mIsActive;
    }

    public void Set( Vector3 trans, int damageNum, DamageController.eDamageResultType type, float scale )
    {
        gobjArrowUp.SetActive( false );
        gobjArrowDown.SetActive( false );

        gameObject.SetActive( true );
        gameObject.transform.localScale = new Vector3( scale, scale, 1.0f );
        
        // Each digit is left inactive with its child's position reset, so UpdateNum treats every
        // digit it shows as new and plays its entry animation.
        foreach( GameObject num in gobjDamageNum )
        {
            num.SetActive( true );                
            num.transform.GetChild( 0 ).transform.localPosition = Vector3.zero;
            num.SetActive( false );
        }

        // -1 is the miss signal, not a damage amount.
        if ( damageNum == -1 ) 
		{
            SetMiss( trans );
        }
        else 
		{
            SetDamage( trans, damageNum, type );
        }

        mIsActive = true;
        mIsEnd = false;
    }

    private void SetDamage( Vector3 trans, int damageNum, DamageController.eDamageResultType type )
    {
        mIsActive = true;
        mIsMiss = false;

        mDamageNum = damageNum;
        mDispNum = 0;
        
        // Example: 250 gives a step of 25 and reaches 250 in 10 frames; 5 gives 0, which is
        // clamped to 1, so it takes 5 frames.
        mCountNum = damageNum / 10;         //１０％づつで表示する
        if ( mCountNum < 1 ) 
		{
            mCountNum = 1;
        }

        mBaseTrans = trans;
        UpdateNum();
        SetDamageType( type );

        if ( gobjMiss != null ) 
		{
            gobjMiss.SetActive( false );
        }
    }

	private void SetDamageType( DamageController.eDamageResultType type )
	{
        SetNumberColor( type );
        // Only weak and resist place an arrow at the number; other types change only the colour
        // and leave the arrows as they were, yet the countdown restarts for every type.
        if ( type == DamageController.eDamageResultType.weak ) 
		{
            gobjArrowUp.transform.localPosition = mBaseTrans;
            gobjArrowUp.SetActive( true );
            gobjArrowDown.SetActive( false );
        }
        else if ( type == DamageController.eDamageResultType.resist ) 
		{
            gobjArrowDown.transform.localPosition = mBaseTrans;
            gobjArrowUp.SetActive( false );
            gobjArrowDown.SetActive( true );
        }
       
        mArrowCnt = c_ArrowDispFrame;
    }

    private void SetNumberColor( DamageController.eDamageResultType type )
    {
        foreach( var num in gobjDamageNum ) 
		{
            // Each digit is activated just long enough to reach its sprite and then restored, so
            // hidden digits stay hidden.
            var nowActive = num.activeSelf;
            num.SetActive( true );

            UISprite uiSprite = num.GetComponentInChildren<UISprite>();
            if ( uiSprite == null ) 
			{
                return;
            }

            Color col = colorNormal;
            if ( type == DamageController.eDamageResultType.weak ) 
			{
                col = colorWeak;
            }
            else if ( type == DamageController.eDamageResultType.resist ) 
			{
                col = colorResist;
            }
            else if ( type == DamageController.eDamageResultType.poison ) 
			{
                col = colorPoison;
            }
            else if ( type == DamageController.eDamageResultType.light ) 
			{
                col = colorLight;
            }
            uiSprite.color = col;
            num.SetActive( nowActive );
        }

        return;
    }

    public void AddDamage( int damage, DamageController.eDamageResultType type = DamageController.eDamageResultType.normal )
    {
        mDamageNum += damage;

        // The step is taken from what is still left to count, so the added part also finishes in
        // about ten frames: showing 100 with the total raised to 600 gives a step of 50.
        int diff = mDamageNum - mDispNum;
        mCountNum = diff / 10;		//１０％づつで表示する
        if ( mCountNum < 1 ) 
		{
            mCountNum = 1;
        }

        // Resetting the idle counter keeps the number on screen while more damage arrives.
        mHideCnt = 0;

        foreach ( var num in gobjDamageNum ) 
		{            
            var anim = num.GetComponentInChildren< Animation >();
            if ( anim == null ) 
			{
                continue;
            }            
            anim.Play( "AttackDamage" );
        }

        SetDamageType( type );
    }

    public bool IsEnd()
	{
        return mIsEnd;
    }

    private void UpdateNum()
	{
        int num = 0;
        // Example for 1234: four digits give an offset of 12 * 3 = 36, so digits 4, 3, 2 and 1 sit
        // at base x +36, +12, -12 and -36, centred on the base.
        int DispNumLen = mDispNum.ToString().Length;
        int Surplusnum = ( DispNumLen <= 0) ? 0 : DispNumLen - 1;

        int addPos = ( c_NumSize / 2 ) * Surplusnum;
        Vector3 pos = mBaseTrans;

        //1文字ずつずらす
        pos.x += addPos;

        gameObject.SetActive( true );

        //下の桁から設定する
        int dispNum = mDispNum;
        foreach( var num1 in gobjDamageNum ) 
		{
            bool isActive = num1.activeSelf;
            // The first digit is always drawn, so a value of 0 shows as a single 0; once the value
            // runs out, the higher digit objects are hidden.
            if ( dispNum == 0 && num != 0 ) 
			{
                num1.SetActive( false );
                ++num;
                continue;
            }
            
            int modNum = dispNum % 10;

            num1.transform.localPosition = pos;
            //NGUIはy座標が上。xはそのままだから注意！

            pos.x -= c_NumSize;
            num1.SetActive( true );

            UISprite uiSprite = num1.GetComponentInChildren< UISprite >();
            // The sprite is chosen by a two-digit name, so 7 selects Bat_DamageNum_07.
            uiSprite.spriteName = "Bat_DamageNum_" + modNum.ToString( "00" );

            dispNum /= 10;
            ++num;

            if ( !isActive ) 
			{
                //新規に数値が出たとき
                var anim = num1.GetComponentInChildren< Animation >();
                if ( anim == null ) 
				{
                    continue;
                }

                anim.Play( "AttackDamage" );
            }
        }
    }

	private void SetMiss( Vector3 trans )
	{
        mIsMiss = true;
        gameObject.SetActive( true );
        gobjMiss.SetActive( true );

        gobjMiss.transform.localPosition = trans;
        
        foreach( var num in gobjDamageNum ) 
		{
            num.SetActive( false );
        }
        mMissCnt = 0;
    }

    /// <summary>
    /// Shortens the idle wait, which only runs after counting reaches the total. -1 sets 180, past
    /// the limit of 75, so the fade starts on the next idle frame; 10 sets 65 and reaches 75 ten
    /// frames later. Ignored once the fade has begun.
    /// </summary>
    public void SetOut( int frame = -1 )
    {
        if (mIsEnd ) 
		{
            return;
        }

        if( frame == -1 )
        {
            mHideCnt = 180;
        }
        else
        {
            mHideCnt = c_HideCnt - frame;
        }
    }

    // Update is called once per frame
    public void Update()
	{
        if ( !mIsActive ) 
		{
            return;
        }

        // After the fade starts, the object is hidden and freed for reuse only when the first
        // digit's Animation stops playing.
        if( mIsEnd )
        {
            //他が呼ばれなくなったあとの処理            
            if ( !gobjDamageNum[0].GetComponentInChildren< Animation >().isPlaying ) 
			{
                mIsActive = false;
                mIsEnd = false;

                gameObject.SetActive( false );
            }
            return;
        }
        
        if ( mArrowCnt > 0 ) 
		{
            --mArrowCnt;
            if ( mArrowCnt == 0 ) 
			{
                //矢印が表示されてるなら消す
                gobjArrowUp.SetActive( false );
                gobjArrowDown.SetActive( false );
                SetNumberColor( DamageController.eDamageResultType.normal );
            }
        }
        
        if ( mIsMiss ) 
		{
            ++mMissCnt;
            // A miss stays for 45 frames and then resets its state directly, without a fade
            // animation.
            if ( mMissCnt >= 45 ) 
			{
                mMissCnt = 0;
                mIsMiss = false;
                mIsActive = false;
                mIsEnd = false;
                gameObject.SetActive( false );
            }
            return;
        }

        if ( mDamageNum > mDispNum ) 
		{
            //ダメージの表示を数増やしていく
            mDispNum += mCountNum;
            // Clamp so the last step cannot overshoot the total.
            if ( mDamageNum <= mDispNum ) { mDispNum = mDamageNum; }

            //数字の変更で再計算する処理
            UpdateNum();
        }
        else 
		{
            //０が見えてたら消しにいく
            ++mHideCnt;
            // Reaching the limit plays the fade animation on visible digits only.
            if( mHideCnt>=c_HideCnt )
            {
                mIsEnd = true;
                mHideCnt = 0;               

                foreach( GameObject num in gobjDamageNum )
                {
                    if (!num.activeSelf)
                    {
                        continue;
                    }

                    var anim = num.GetComponentInChildren< Animation >();
                    if (anim == null)
                    {
                        continue;
                    }
                    anim.Play("DamageNumber_2");
                }
            }
        }
    }
}

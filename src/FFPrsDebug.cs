/// <summary>
/// パズル・バトルのデバッグ設定。既定はすべてオフで、通常プレイでは変わらない。
/// </summary>
public static class FFPrsDebug
{
	/// <summary>今の問題の塗り時間（1/60秒単位）。表示用。</summary>
	public static float paintTime = 0.0f;
	/// <summary>盤面の反転。0:なし 1:左右 2:上下 3:左右上下</summary>
	public static int mirrorMode = 0;
	/// <summary>ペナルティでダメージを受ける。</summary>
	public static bool isPenalty = false;
	/// <summary>ヒント数字をランダムに隠す数。</summary>
	public static int maskNum = 0;
	/// <summary>プレミアムゲージのデバッグ。</summary>
	public static bool isPremiumDebug = false;
	/// <summary>HP倍率の切り替え（0〜2）。</summary>
	public static int debugHpRate = 0;
	/// <summary>無敵。0:なし それ以外は Define.eInvincibleMode。</summary>
	public static int invincibleMode = 0;
}

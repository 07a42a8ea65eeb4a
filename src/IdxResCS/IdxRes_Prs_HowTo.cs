namespace IdxResCS
{
	/// <summary>
	/// ピクロス画面の操作説明メッセージ（IdxRes/PicrossHowTo）。行の並びは PrsHowToMessage.E_HowToMsg の順。
	/// </summary>
	public class IdxRes_Prs_HowTo
	{
		/// <summary> メッセージ1 </summary>
		public string message1 = string.Empty;
		/// <summary> メッセージ2（あれば timeSec ごとに1と交互に出す） </summary>
		public string message2 = string.Empty;
		/// <summary> 表示秒数（0 なら次の指定まで出し続ける） </summary>
		public float timeSec = 0.0f;
	}
}

namespace MapFormat
{
	/// <summary>
	/// チップの表示形態（表示、非表示）
	/// </summary>
	public enum eChipForm
	{
		show,			//!< 表示
		hide			//!< 非表示
	}
}

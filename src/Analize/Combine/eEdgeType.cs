namespace Analize.Combine
{
	/// <summary>
	/// ブロックの終わりがどの列か。A列、B列、両列。
	/// </summary>
	public enum eEdgeType
	{
		A,
		B,
		AB,
		Max,
	}
}

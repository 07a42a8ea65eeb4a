/// <summary>
/// Has no fields, only an empty public constructor.
/// </summary>
public class SortClass_Scrip
{
	public SortClass_Scrip()
	{
	}
}

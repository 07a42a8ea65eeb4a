// Stand-in for the Unity engine: the Android bridge classes (there is no Java side on .NET; the scripts only hold them).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
	}
}

// A plain stand-in for the SpriteStudio animation player (a renderer): an animation plays for its frame count on
// the engine stand-in's frames (BlankFrameCount when no animation data is shipped), delivering the user data of its
// frames, then reports that it is no longer playing and calls its end callback. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
	/// <summary>Frames an animation runs when no animation data is shipped (two seconds at 60 fps).</summary>
	public const int BlankFrameCount = 120;
	/// <summary>Textures of the blank material table (no art is shipped); the table holds one material per texture
	/// and blend kind.</summary>
	public const int BlankTextureCount = 4;
	const int BlendKinds = 4;

	public enum PlayStyle { NO_CHANGE = -1, NORMAL = 0, PINGPONG = 1 }

	public Script_SpriteStudio_DataAnimation DataAnimation = new Script_SpriteStudio_DataAnimation();
	public Material[] TableMaterial = BlankTable();
	/// <summary>Hides the animation whatever its data says (nothing is drawn here).</summary>
	public bool FlagHideForce;
	public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;
	public Library_SpriteStudio.FunctionCallBackUserData FunctionUserData;

	int animationNo;
	int timesLeft = 1;		// plays still to run; 0: loops until stopped
	float rate = 1f;
	bool pingPong;
	bool wayBack;
	float frame;
	bool playing = true;

	public bool StatusIsPlaying { get { return playing; } }

	static Material[] BlankTable()
	{
		Material[] table = new Material[BlankTextureCount * BlendKinds];
		for (int i = 0; i < table.Length; i++) table[i] = new Material(Shader.Find("Custom/SpriteStudio5/Mix"));
		return table;
	}

	/// <summary>Plays animation No (-1: the current one) TimesPlay times (0: looping, -1: as before) from FrameInitial
	/// (-1: its first frame) at RateSpeed (0: as before); the labels and offsets would trim the range in the data.</summary>
	public bool AnimationPlay(int No = -1, int TimesPlay = -1, int FrameInitial = -1, float RateSpeed = 0.0f, PlayStyle KindStylePlay = PlayStyle.NO_CHANGE,
		string LabelStart = "", int FrameOffsetStart = int.MinValue, string LabelEnd = "", int FrameOffsetEnd = int.MaxValue)
	{
		if (No >= 0) animationNo = No;
		if (TimesPlay >= 0) timesLeft = TimesPlay;
		if (RateSpeed != 0.0f) rate = RateSpeed;
		if (KindStylePlay != PlayStyle.NO_CHANGE) pingPong = KindStylePlay == PlayStyle.PINGPONG;
		wayBack = rate < 0f;
		int count = FrameCount;
		frame = FrameInitial >= 0 ? Mathf.Min(FrameInitial, count - 1) : (wayBack ? count - 1 : 0);
		playing = true;
		return true;
	}

	public void AnimationStop()
	{
		playing = false;
	}

	/// <summary>The id of the named part (a child object of the animation), -1 when it has none.</summary>
	public int IDGetParts(string name)
	{
		List<Transform> parts = Parts();
		return parts.FindIndex(t => t.name == name);
	}

	public Library_SpriteStudio.Control.Parts ControlGetParts(int id)
	{
		List<Transform> parts = Parts();
		return id >= 0 && id < parts.Count ? new Library_SpriteStudio.Control.Parts { InstanceTransform = parts[id] } : null;
	}

	List<Transform> Parts()
	{
		List<Transform> parts = new List<Transform>();
		Collect(transform, parts);
		return parts;
	}

	static void Collect(Transform t, List<Transform> parts)
	{
		for (int i = 0; i < t.childCount; i++) { parts.Add(t.GetChild(i)); Collect(t.GetChild(i), parts); }
	}

	int FrameCount { get { return DataAnimation == null ? BlankFrameCount : DataAnimation.CountFrame(animationNo); } }

	void Update()
	{
		if (!playing) return;
		int count = FrameCount;
		float step = Mathf.Abs(rate);
		float from = frame;
		frame += wayBack ? -step : step;
		DeliverUserData(from, frame);
		bool ended = wayBack ? frame < 0f : frame >= count;
		if (!ended) return;
		if (pingPong && !wayBack) { wayBack = true; frame = count - 1; return; }
		if (timesLeft != 1)
		{
			if (timesLeft > 1) timesLeft--;
			wayBack = pingPong ? false : rate < 0f;
			frame = wayBack ? count - 1 : 0;
			return;
		}
		playing = false;
		if (FunctionPlayEnd != null)
			FunctionPlayEnd(this, transform.parent != null ? transform.parent.gameObject : gameObject);
	}

	/// <summary>The user data keyed on the frames passed this update.</summary>
	void DeliverUserData(float from, float to)
	{
		if (FunctionUserData == null || DataAnimation == null) return;
		float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
		foreach (Script_SpriteStudio_DataAnimation.KeyUserData key in DataAnimation.UserData(animationNo))
		{
			bool passed = wayBack ? key.Frame > lo && key.Frame <= hi : key.Frame >= lo && key.Frame < hi;
			if (passed) FunctionUserData(this, key.PartsName, IDGetParts(key.PartsName), animationNo, (int)from, key.Frame, key.Data, wayBack);
		}
	}
}

/// <summary>The animations of a SpriteStudio data asset: their frame counts and user data. No data is shipped:
/// a blank one answers for any animation number with BlankFrameCount frames and no user data.</summary>
public class Script_SpriteStudio_DataAnimation : Object
{
	public class Animation
	{
		public int Frames = Script_SpriteStudio_Root.BlankFrameCount;
		public List<KeyUserData> UserData = new List<KeyUserData>();
	}

	public class KeyUserData
	{
		public int Frame;
		public string PartsName;
		public Library_SpriteStudio.Data.AttributeUserData Data;
	}

	/// <summary>Empty in a blank data set.</summary>
	public List<Animation> ListAnimation = new List<Animation>();

	public int CountGetAnimation() { return ListAnimation.Count == 0 ? int.MaxValue : ListAnimation.Count; }

	internal int CountFrame(int no) { return no < ListAnimation.Count ? ListAnimation[no].Frames : Script_SpriteStudio_Root.BlankFrameCount; }

	internal IEnumerable<KeyUserData> UserData(int no) { return no < ListAnimation.Count ? ListAnimation[no].UserData : new List<KeyUserData>(); }
}

/// <summary>Keeps the draw order of the SpriteStudio animations under it (nothing is drawn here).</summary>
public class Script_SpriteStudio_ManagerDraw : MonoBehaviour
{
	public void ResetDrawObject()
	{
	}
}

public static class Library_SpriteStudio
{
	public delegate bool FunctionCallBackPlayEnd(Script_SpriteStudio_Root InstanceRoot, GameObject ObjectControl);
	public delegate void FunctionCallBackUserData(Script_SpriteStudio_Root InstanceRoot, string PartsName, int PartsID, int AnimationNo,
		int FrameNoDecode, int FrameNoKeyData, Data.AttributeUserData Data, bool FlagWayBack);

	public static class Data
	{
		/// <summary>A user-data key: a number, a point and a text, each there when its flag is set.</summary>
		public class AttributeUserData
		{
			[System.Flags]
			public enum FlagBit { NUMBER = 1, COORDINATE = 2, TEXT = 4 }

			public FlagBit Flags;
			public uint Number;
			public Vector2 Coordinate;
			public string Text;
			public bool IsCoordinate { get { return (Flags & FlagBit.COORDINATE) != 0; } }
			public bool IsText { get { return (Flags & FlagBit.TEXT) != 0; } }
		}
	}

	public static class Control
	{
		public class Parts
		{
			public Transform InstanceTransform;
		}
	}
}

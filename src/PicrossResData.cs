/*
 * Holds serializable layout settings for the puzzle field, its drawing scales and the placement of
 * hint numbers, shared through the static mainGame field.
 */
using UnityEngine;

public class PicrossResData : MonoBehaviour {
	public static int fieldChipNum		= 15;

	[System.Serializable]
	public class HintData
	{
		public int fontV_StartX;
		public int fontV_StartY;
		public int fontH_StartX;
		public int fontH_StartY;
		public int fontScaleX;
		public int fontScaleY;
		public int fontLenX;
		public int fontLenY;
	}
	
	[System.Serializable]
	public class MainGameData
	{
		public float cursorScale;
		public float lineScale;
		public float chipSize;
		public float paintScale;
		public float batuScale;
		public int prevPaintScale;
		public float fieldStartX;
		public float fieldStartY;
		
		public HintData Hint;

		public MainGameData Initialize(MainGameData data)
		{
			// Returns the same reference that was passed in, so the caller gets no separate copy.
			MainGameData newdata = new MainGameData();
			newdata = data;
			return newdata;
		}
	}

	public static MainGameData mainGame;
}

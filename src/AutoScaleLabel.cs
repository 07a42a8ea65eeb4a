/*
 * Fits a UILabel into MaxWidth by shrinking its horizontal scale, and cuts the text with "..."
 * when even MinCharSize is too wide. Text comes in through setString, which keeps a copy in
 * textStorage and calls Resize. The ResizeNow and UpdateNow flags do the same work on the next
 * Update. Each Resize starts again from DefaultCharSize and the stored text, so earlier shrinking
 * or cutting never adds up.
 */
using UnityEngine;

public class AutoScaleLabel : MonoBehaviour {

	// MainFlow
	// Update()
	// setString(textStirng)    	set label in outside
	// 	Initialize()
	// 	checkParameter()
	// 	Resize()
	// 		getWidth()
	
	public bool ResizeNow;
	public bool UpdateNow;

	private UILabel label;
	private bool Initialized = false;
	public float MaxWidth = 200;
	public float DefaultCharSize = 20;
	public float MinCharSize = 10;
	private string textStorage = string.Empty;
	
	public UILabel getLabel{get {return label;}}
	
	void Awake () {
		Initialize();
	}

	/// <summary>
	/// Runs once. Initialized is set before the checks, so after a failure the component destroys
	/// itself instead of retrying.
	/// </summary>
	void Initialize(){
		if (!Initialized)
		{
			Initialized = true;
			try
			{
					
				label = transform.GetComponent<UILabel>();
				checkParameter();
				textStorage = label.text;
			}catch(UnityException)
			{
				Utility.LogWarning("[AutoScaleLabel] Parameter exception");
				Destroy (this);
			}
		}
	}

	void Update () {
		if(ResizeNow){
			ResizeNow = false;
			try{
				checkParameter();
			}catch(UnityException){
				Utility.LogWarning("[AutoScaleLabel] Parameter exception");
				Destroy (this);
				return;
			}
			Resize();
		}
		if(UpdateNow){
			UpdateNow = false;
			try{
				checkParameter();
			}catch(UnityException){
				Utility.LogWarning("[AutoScaleLabel] Parameter exception");
				Destroy (this);
				return;
			}
			setString(label.text);
		}
	
	}


	/// <summary>
	/// Throws UnityException, which each caller catches to log and destroy this component; zero or
	/// negative sizes count as invalid.
	/// </summary>
	private void checkParameter(){
		
		if(label == null){
			throw new UnityException();
		}
		
		if(MaxWidth<=0){
			throw new UnityException();
		}
		
		if(DefaultCharSize<=0){
			throw new UnityException();
		}
		
		if(MinCharSize<=0){
			throw new UnityException();
		}
		
		
	}
	
	public void setString(string text){
		Initialize ();
		label.text = text;
		textStorage = text;
		Resize ();
	}

	private void Resize(){
		
		transform.localScale = new Vector3(DefaultCharSize, transform.localScale.y, transform.localScale.z);
		label.text = textStorage;
		float LabelWidth = getWidth();
		
		if(LabelWidth > MaxWidth){
			// Example: relativeSize.x 30 at MinCharSize 10 gives 300, which is over a MaxWidth of
			// 200, so the text is cut. With relativeSize.x 12 the size steps down instead.
			if(MinCharSize*label.relativeSize.x > MaxWidth){
				
				transform.localScale = new Vector3(MinCharSize, transform.localScale.y, transform.localScale.z);
				
				string currentText = label.text;
				// Cuts i characters from the end and appends "...", so "ABCDEF" becomes "ABCDE..."
				// and then "ABCD...". If nothing fits, the last try keeps one character.
				for(int i = 1; i<currentText.Length; i++){// 逆から文字を削りながら計測して合致したら終了
					string cutText = currentText.Remove(currentText.Length-i);
					label.text = cutText + "...";
					if(transform.localScale.x*label.relativeSize.x <= MaxWidth){
						break;
					}
				}
			}
			else{
				// Steps down one size at a time. With relativeSize.x 12 and MaxWidth 200, the
				// widths are 240, 228, 216 and 204, then 192 at size 16, which fits.
				float charSizeForward = DefaultCharSize;
				for(; MinCharSize <= charSizeForward; charSizeForward--){// 逆から合致したら終了
					float newWidth = charSizeForward*label.relativeSize.x;

					if(newWidth <= MaxWidth){
						break;
					}
				}
				transform.localScale = new Vector3(charSizeForward, transform.localScale.y, transform.localScale.z);
				
			}
		}
		
	}
	public float getWidth(){
		return transform.localScale.x*label.relativeSize.x;
	}
} // class AutoScaleLabel End

/*
 * Holds one daily mission read from a data dictionary, where difficulty, state, gid and lv must be
 * present and are converted to integers, while both texts and both expansion lists are optional
 * and default to empty. Reward is not set by either constructor.
 */
using System;
using System.Collections.Generic;

public class u_daily_mission {
	public enum Status {
		None = 0,
		Issue = 1,
		Accept = 2,
		Clear = 3,
		Done = 4
	};

	public u_daily_mission() {}

	public u_daily_mission(
		Dictionary<string, object> data
	) {
		Difficulty = Convert.ToInt32( data[ "difficulty" ] );
		// The integer maps directly onto Status; for example, 2 becomes Accept.
		State = ( Status )Convert.ToInt32( data[ "state" ] );
		Gid = Convert.ToInt32( data[ "gid" ] );
		Lv = Convert.ToInt32( data[ "lv" ] );
		if( data.ContainsKey( "text1" ) ) {	
			Text1 = Convert.ToString( data[ "text1" ] );
		}
		else {
			Text1 = string.Empty;
		}
		if( data.ContainsKey( "text2" ) ) {	
			Text2 = Convert.ToString( data[ "text2" ] );
		}
		else {
			Text2 = string.Empty;
		}
		Text1_Expand = new List<string>();
		if( data.ContainsKey( "text1_expand" ) ) {
			// The stored value must already be a string array, because this cast throws
			// InvalidCastException for anything else, such as a List of strings.
			string[] array = ( string[] )data[ "text1_expand" ];
			foreach( string text in array ) {
				Text1_Expand.Add( text );
			}
		}
		Text2_Expand = new List<string>();
		if( data.ContainsKey( "text2_expand" ) ) {
			string[] array = ( string[] )data[ "text2_expand" ];
			foreach( string text in array ) {
				Text2_Expand.Add( text );
			}
		}
	}

	public int Difficulty { get; set; }

	public Status State { get; set; }

	public int Gid { get; set; }

	public int Lv { get; set; }

	public m_daily_mission_reward Reward { get; set; }

	public string Text1 { get; set; }

	public string Text2 { get; set; }

	public List<string> Text1_Expand {	get; set; }
	
	public List<string> Text2_Expand { get; set; }
}

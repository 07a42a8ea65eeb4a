using System;
using System.Globalization;

/// <summary>
/// Each field stays -1 until the constructor parses a token for it, so -1 means the stamp had too
/// few parts.
/// </summary>
public class timeStamp {
	public int year = -1;
	public int month = -1;
	public int day = -1;
	public int hour = -1;
	public int minute = -1;
	public int second = -1;
    /// <summary>
    /// stamp = "2012-4-2 9:14:39"
    /// </summary>
    public timeStamp(string stamp, int startIndex = 0) {
		// sを数値列分割する
        int n = startIndex;
		int index = 0;
		bool isEnd = false;
		// The loop stops after the second, or when the next token is empty. An empty token comes
		// at the end of the string, or from two separators in a row.
		while (isEnd == false) {
			// index is carried between calls by ref, so each call continues where the last token
			// ended. The array is rebuilt from the string on every call.
			string str = separate(stamp.ToCharArray(), ref index);
			if (str == string.Empty) {
				break;
			}
			// n above 5 matches no case, so extra tokens past the second are skipped until an
			// empty one ends the loop.
			switch (n) {
			// Parsing as uint rejects a leading minus. "2012" becomes 2012, and the cast back to
			// int keeps it.
			case 0: year   = (int)uint.Parse(str, NumberStyles.Integer); break;
			case 1: month  = (int)uint.Parse(str, NumberStyles.Integer); break;
			case 2: day    = (int)uint.Parse(str, NumberStyles.Integer); break;
			case 3: hour   = (int)uint.Parse(str, NumberStyles.Integer); break;
			case 4: minute = (int)uint.Parse(str, NumberStyles.Integer); break;
			case 5: second = (int)uint.Parse(str, NumberStyles.Integer); isEnd = true; break;
			}
			n++;
		}
    }

	/// <summary>
	/// Returns the characters from index up to the next '-', ' ' or ':'. The separator is consumed
	/// and not returned. At the end of the array it returns an empty string.
	/// </summary>
	private string separate(char[] cArray, ref int index) {
		char wk;
		string strRet = string.Empty;
		int len = cArray.Length;
		bool isEnd = false;
		while (isEnd == false && index < len)	{
			wk = cArray[index];
			// Any of the three separators ends a token. "2012-4-2 9:14:39" splits into 2012, 4, 2,
			// 9, 14 and 39.
			if (wk == '-') {
				index++;
				break;
			} else if (wk == ' ') {
				index++;
				break;
			} else if (wk == ':') {
				index++;
				break;
			}
			strRet += wk;
			index++;
			if (index >= len) {
                isEnd = true;
			}
		}
		return strRet;
	}

	/// <summary>
	/// Gets the year string.
	/// </summary>
	/// <returns>The year string.</returns>
	/// <param name="lastTwo">If set to <c>true</c> last two.</param>
	public string getYearString(bool lastTwo = false) {
		// Drops the first two characters of the decimal year, so 2012 gives "12".
		if (lastTwo == true) {
			string wk = year.ToString();
			return wk.Substring(2);
		}
		return year.ToString();
	}

    /// <summary>
    /// Gets the month string.
    /// </summary>
    /// <returns>The month string.</returns>
    public string getMonthString(int len = 2) {
		return fech(month.ToString(), len);
	}

	/// <summary>
	/// Gets the day string.
	/// </summary>
	/// <returns>The day string.</returns>
	public string getDayString(int len = 2) {
		return fech(day.ToString(), len);
	}

	/// <summary>
	/// Gets the hour string.
	/// </summary>
	/// <returns>The hour string.</returns>
	public string getHourString(int len = 2) {
		return fech(hour.ToString(), len);
	}

	/// <summary>
	/// Gets the minute string.
	/// </summary>
	/// <returns>The minute string.</returns>
	public string getMinuteString(int len = 2) {
		return fech(minute.ToString(), len);
	}

	/// <summary>
	/// Gets the second string.
	/// </summary>
	/// <returns>The second string.</returns>
	public string getSecondString(int len = 2) {
		return fech(second.ToString(), len);
	}

	/// <summary>
	/// Pads s on the left with zeros up to len characters. fech("4", 2) gives "04". A string
	/// already len or longer, such as "123" with len 2, is returned unchanged.
	/// </summary>
	private string fech(string s, int len) {
		if (s.Length < len) {
			string add = string.Empty;
			for (int n = 0; n < (len - s.Length); n++) {
				add += "0";
			}
			return add + s;
		}
		return s;
	}

	/// <summary>
	/// Gets the total second.
	/// </summary>
	/// <returns>The total second.</returns>
	public int getTotalSecond() {
		// 年度で2012/1/1を0起点として秒に換算
		DateTime wk1 = new DateTime(year, month, day, hour, minute, second);
		// Seconds are counted from 2012-01-01 00:00:00.
		DateTime wk2 = DateTime.Parse("2012/1/1");
		// 2012-01-01 00:01:05 gives 65. Stamps before the epoch give 0.
		int nRet = (int)(wk1 - wk2).TotalSeconds;
		return (nRet <= 0) ? 0 : nRet;
	}

	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="timeStamp"/>.
	/// </summary>
	/// <returns>A <see cref="System.String"/> that represents the current <see cref="timeStamp"/>.</returns>
	public string ToString(int type = 0) {
		switch (type) {
		
		case 0: return string.Format("<timeStamp> {0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
		case 1: return string.Format("{0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);
		// Only minute and second are zero-padded here. 9:05:07 prints as 9:05:07, but month 4
		// stays "4".
		case 2:	return string.Format("{0}/{1}/{2} {3}:{4}:{5}", year, month, day, hour, minute.ToString("00"), second.ToString("00"));
			
		case 3:	return string.Format("{0}-{1}-{2}", year, month, day);
		case 4:	return string.Format("{0}/{1}/{2}", year, month, day);
			
		case 5:	return string.Format("{0}:{1}:{2}", hour, minute, second);
			
		case 6:	return string.Format("{0}年{1}月{2}日 {3}時{4}分{5}秒", year, month, day, hour, minute, second);
		case 7:	return string.Format("{0}年{1}月{2}日 {3}時{4}分", year, month, day, hour, minute);
		
		}
		
		// Any type outside 0 to 7 falls back to the layout of type 0.
		return string.Format("<timeStamp> {0}-{1}-{2} {3}:{4}:{5}", year, month, day, hour, minute, second);;
	}

}

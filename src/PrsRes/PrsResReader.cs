/*
 * Parses problem text into a PrsResData: the bytes are decoded as UTF-8, a leading byte-order mark
 * and carriage returns are dropped, and each non-empty line is split at its first '=' into key and
 * value. Lines with unknown keys are ignored, a repeated title, score or clearable overwrites the
 * earlier value, and repeated nuri, hintH and hintV lines append rows in file order. A malformed
 * line throws a FormatException naming its one-based line number.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PrsRes
{
  /// <summary>
  /// 問題データ（UTF-8 テキスト、1行に「キー=値」）を読む。書式は PrsResWriter を参照。
  /// </summary>
  public static class PrsResReader
  {
    public static PrsResData Read(byte[] bytes)
    {
      PrsResData data = new PrsResData();
      List<bool[]> nuri = new List<bool[]>();
      List<byte[]> hintH = new List<byte[]>();
      List<byte[]> hintV = new List<byte[]>();
      bool isTitle = false;

      string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
      string[] lines = text.Replace("\r", string.Empty).Split('\n');
      for (int lineNo = 0; lineNo < lines.Length; lineNo++)
      {
        string line = lines[lineNo];
        if (line.Length == 0)
          continue;

        int eq = line.IndexOf('=');
        if (eq < 0)
          throw Error(lineNo, "no '='");
        string key = line.Substring(0, eq);
        string value = line.Substring(eq + 1);
        switch (key)
        {
          case "title":
            data.title = value;
            isTitle = true;
            break;
          case "score":
            data.score = ParseInt(value, lineNo);
            break;
          case "clearable":
            // Any non-zero number counts as clearable, e.g. 2 gives true.
            data.isClearable = ParseInt(value, lineNo) != 0;
            break;
          case "nuri":
            // Each nuri row keeps its own length; '#' is painted, '.' is blank, and any other
            // character throws.
            bool[] row = new bool[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
              if (value[i] == '#') row[i] = true;
              else if (value[i] != '.') throw Error(lineNo, "nuri takes '#' and '.'");
            }
            nuri.Add(row);
            break;
          case "hintH":
            hintH.Add(ParseHint(value, lineNo));
            break;
          case "hintV":
            hintV.Add(ParseHint(value, lineNo));
            break;
        }
      }

      // A title line is required even when its value is empty; hint lines may be absent, which
      // leaves empty hint arrays.
      if (!isTitle)
        throw new FormatException("PrsRes: no title");
      if (nuri.Count == 0)
        throw new FormatException("PrsRes: no nuri");

      data.isNuri = nuri.ToArray();
      data.hintH = hintH.ToArray();
      data.hintV = hintV.ToArray();
      return data;
    }

    private static byte[] ParseHint(string value, int lineNo)
    {
      // Runs of spaces collapse, so '1  2' gives {1, 2}; each number must fit a byte (0 to 255),
      // so '300' throws.
      string[] words = value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0)
        throw Error(lineNo, "empty hint");
      byte[] hint = new byte[words.Length];
      for (int i = 0; i < words.Length; i++)
      {
        if (!byte.TryParse(words[i], out hint[i]))
          throw Error(lineNo, "hint number " + words[i]);
      }
      return hint;
    }

    private static int ParseInt(string value, int lineNo)
    {
      int ret;
      if (!int.TryParse(value, out ret))
        throw Error(lineNo, "number " + value);
      return ret;
    }

    private static FormatException Error(int lineNo, string message)
    {
      return new FormatException("PrsRes line " + (lineNo + 1) + ": " + message);
    }
  }
}

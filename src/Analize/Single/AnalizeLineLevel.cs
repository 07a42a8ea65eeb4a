/*
 * Grades how hard a line's current deduction is. GetLevel tries techniques in the numeric order of
 * eLineLevel and returns the first whose test finds a place in the line where it applies. The
 * tests read the cell states, the fixState from AnalizeLineComplete, the hints with their fixed
 * flags, and result1 and result2. Those two arrays are the ids AnalizeLineComplete derived from
 * the first and the last arrangement.
 */
using System;

namespace Analize.Single
{
  // 解析が進んできたら、ここで重さをつける。
  // 常時うまく動くような実装はない。
  internal class AnalizeLineLevel
  {
    /// <summary>
    /// These arrays are held by reference from AnalizeLine and are only read here.
    /// </summary>
    int[] m_result1;
    int[] m_result2;
    eAnalizeState[] m_fixState;
    eAnalizeState[] m_line;
    Number[] m_numbers;

    public AnalizeLineLevel(Number[] numbers, eAnalizeState[] line, int[] result1, int[] result2, eAnalizeState[] fixState)
    {
      this.m_line = line;
      this.m_numbers = numbers;
      this.m_result1 = result1;
      this.m_result2 = result2;
      this.m_fixState = fixState;
    }

    public eLineLevel GetLevel()
    {
      // Zero never matches and Unknown always does, so the loop returns at Unknown at the latest.
      for (eLineLevel level = eLineLevel.Zero; level <= eLineLevel.Unknown; level++)
      {
        bool isHit = false;

        switch (level)
        {
          case eLineLevel.Zero: isHit = false; break;
          case eLineLevel.NormalCount: isHit = Analize_NormalCount(); break;
          case eLineLevel.NumberFix: isHit = Analize_NumberFix(); break;
          case eLineLevel.NumberFixEx: isHit = Analize_NumberFixEx(); break;
          case eLineLevel.WithEdge: isHit = Analize_WithEdge(); break;
          case eLineLevel.BatuUme: isHit = Analize_BatuUme(); break;
          case eLineLevel.NuriCombine: isHit = Analize_NuriCombine(); break;
          case eLineLevel.GeneralExBatu: isHit = Analize_GeneralExBatu(); break;
          case eLineLevel.Unknown: isHit = true; break;
        }

        if (!isHit)
          continue;

        return level;
      }

      return eLineLevel.Zero;
    }


    /// <summary>
    /// 左詰、右詰が塗りっている時。
    /// </summary>
    private bool Analize_NormalCount()
    {
      for (int i = 0; i < m_line.Length; i++)
      {
        if (m_line[i] != eAnalizeState.Non)
          continue;
        // Hits when some blank cell has the same value in result1 and result2, that is, the same
        // entry in the first and the last arrangement.
        if (m_result1[i] == m_result2[i])
          return true;
      }
      return false;
    }


    /// <summary>
    /// 未確定の最大数字と同じ長さの塗りが、空白マスに接している時。
    /// </summary>
    private bool Analize_NumberFix()
    {
      // maxNum is the largest hint not yet fixed. If every hint is fixed or zero, the test fails.
      int maxNum = 0;
      foreach (Number number in m_numbers)
      {
        if (number.isFix)
          continue;

        if (number.num > maxNum)
          maxNum = number.num;
      }
      if (maxNum == 0)
        return false;

      int nuriCount = 0;
      bool isOpen = false;
      // Walks runs of Nuri. A run is open when a blank cell sits just before or after it, since
      // interior neighbours are Nuri. At the run's last cell, a hit needs length == maxNum. E.g.
      // unfixed hints [3,1] and line _###x: the run at 1–3 has length 3 and blank cell 0, so it
      // hits.
      for (int i = 0; i < m_line.Length; i++)
      {
        if (m_line[i] != eAnalizeState.Nuri)
        {
          nuriCount = 0;
          isOpen = false;
          continue;
        }

        nuriCount++;
        if (i != 0 && m_line[i - 1] == eAnalizeState.Non)
          isOpen = true;
        if (i != m_line.Length - 1 && m_line[i + 1] == eAnalizeState.Non)
          isOpen = true;

        if (i == m_line.Length - 1 || m_line[i + 1] != eAnalizeState.Nuri)
        {
          if (nuriCount == maxNum && isOpen)
            return true;
        }
      }
      return false;
    }


    /// <summary>
    /// WithEdgeが存在する。
    /// </summary>
    private bool Analize_WithEdge()
    {
      // Scans left to right, then right to left. A Nuri right after a Batu arms the scan, which
      // then hits at the first blank cell that fixState settles. It disarms at a Batu or an
      // unsettled blank. Starting at i=1 keeps index-fNum inside the line, so a run at the line's
      // own edge never arms. E.g. x#_ with fixState Nuri at cell 2 hits.
      for (int k = 0; k < 2; k++)
      {
        bool forward = false;

        int fNum = (k == 0) ? 1 : -1;
        for (int i = 1; i < m_line.Length; i++)
        {
          int index = k == 0 ? i : m_line.Length - 1 - i;

          if (!forward)
          {
            if (m_line[index - fNum] == eAnalizeState.Batu
              && m_line[index] == eAnalizeState.Nuri)
            {
              forward = true;
            }
            continue;
          }
          if (m_line[index] == eAnalizeState.Non && m_fixState[index] != eAnalizeState.Non)
            return true;

          if (m_line[index] == eAnalizeState.Batu
            || (m_line[index] == eAnalizeState.Non && m_fixState[index] == eAnalizeState.Non))
          {
            forward = false;
            continue;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// バツが同じ位置に２つある場合。
    /// </summary>
    private bool Analize_BatuUme()
    {
      // Hits when two Batu cells are separated only by blank cells that fixState settles as Batu.
      // Adjacent Batu cells just move the anchor, and a Nuri or an unsettled blank drops it. E.g.
      // x__x with both blanks settled as Batu hits at cell 3.
      bool isBatu = false;
      int batuPos = 0;
      for (int i = 0; i < m_line.Length; i++)
      {
        if (!isBatu)
        {
          if (m_line[i] == eAnalizeState.Batu)
          {
            batuPos = i;
            isBatu = true;
          }
          continue;
        }
        if (m_line[i] == eAnalizeState.Batu)
        {
          // 差が１だったら、確定ラインが２つある。
          // 差が１以上なら、Level違反。Trueを適応する。
          if (i - batuPos == 1)
          {
            batuPos = i;
            continue;
          }
          return true;
        }
        if (m_line[i] == eAnalizeState.Non && m_fixState[i] == eAnalizeState.Batu)
          continue;

        isBatu = false;
      }

      return false;
    }

    /// <summary>
    /// 1BanStandaloneで嘘。確定マスに挟まれたら、その塗りの数を半分にして確定しよう法
    /// _*___[3]
    /// </summary>
    private bool Analize_NuriCombine()
    {
      // fixSum counts the current Nuri run. A run followed by a blank cell settled as Batu and
      // then a Nuri grows fixSum by that cell and the next run, giving the length of both runs
      // joined; e.g. ##_# gives 4. The loop stops one cell early because it reads i+1.
      int fixSum = 0;
      for (int i = 0; i < m_line.Length - 1; i++)
      {
        // 途中で区切りが入ってるやつ探し
        // いかんすねー。
        if (fixSum > 0
          && m_line[i] == eAnalizeState.Non && m_fixState[i] == eAnalizeState.Batu
          && m_line[i + 1] == eAnalizeState.Nuri)
        {
          fixSum++;

          int index;
          for (index = i + 1; index < m_line.Length; index++)
          {
            if (m_line[index] != eAnalizeState.Nuri)
              break;
            fixSum++;
          }

          // The hint entries from result2 to result1 of the next cell must all, if unfixed, be no
          // larger than the joined length. If one is larger, break leaves the outer loop and the
          // test fails without trying later gaps. If result2 exceeds result1, nothing is checked
          // and it hits.
          int nextMaxIndex = m_result1[i + 1];
          int nextMinIndex = m_result2[i + 1];

          bool isLevelOk = true;
          for (int j = nextMinIndex; j <= nextMaxIndex; j++)
          {
            if (m_numbers[j].isFix)
              continue;

            if (m_numbers[j].num > fixSum)
            {
              isLevelOk = false;
              break;
            }
          }
          if (isLevelOk == false)
            break;
          return true;
        }

        if (m_line[i] == eAnalizeState.Nuri)
        {
          fixSum++;
        }
        else
        {
          fixSum = 0;
        }
      }
      return false;
    }


    /// <summary>
    /// 綿密に調べ上げる。
    /// 左詰右詰確定のすぐに確定できるポイントを少しずつ探す
    /// 塗り部分のhitcountをもうちょい掘り下げて上げて、探す。
    /// hitcountが可能数＋１以上の場合に固定。
    /// どのみち無理な場合は 2.5までには確定ポイント発見。
    /// A#_# #[3,3,3]
    /// BBB^^,B^B^^,B^^BΩ
    /// Level5までに確定を発見する…。
    /// </summary>
    private bool Analize_NumberFixEx()
    {
      //---
      // どの数字がどこに依存しているのかを取得する
      //---
      bool[] alphabetFixResult1 = new bool[m_numbers.Length];
      // First pass: a hint stays a candidate only if it is unfixed. It also must not be the
      // result1/result2 value of any blank cell with nothing settled, nor of a cell settled as
      // Nuri that isn't yet Nuri. The two arrays track result1 and result2 separately.
      bool[] alphabetFixResult2 = new bool[m_numbers.Length];
      int i;
      for (i = 0; i < m_numbers.Length; i++)
      {
        alphabetFixResult1[i] = alphabetFixResult2[i] = !m_numbers[i].isFix;
      }

      int pos, alphabetId1, alphabetId2;

      for (pos = 0; pos < m_line.Length; pos++)
      {
        alphabetId1 = m_result1[pos];
        alphabetId2 = m_result2[pos];

        switch (m_fixState[pos])
        {
          case eAnalizeState.Nuri:
            if (m_line[pos] != eAnalizeState.Nuri)
            {
              alphabetFixResult1[alphabetId1] = false;
              alphabetFixResult2[alphabetId2] = false;
            }
            continue;

          case eAnalizeState.Batu: continue;

          case eAnalizeState.Non: break;
          default:
            continue;
        }

        if (alphabetId1 >= 0)
          alphabetFixResult1[alphabetId1] = false;

        if (alphabetId2 >= 0)
          alphabetFixResult2[alphabetId2] = false;
      }

      int item;
      bool isLong;

      int nextPos;
      // Second pass: for a cell settled as Nuri whose result1 and result2 values are both still
      // candidates, item is the hint at result1. Every unfixed hint strictly between result2 and
      // result1 must not exceed item. The test hits when the cell itself (past index 0), or the
      // cell item places further on, is blank.
      for (pos = 0; pos < m_line.Length; pos++)
      {
        if (m_fixState[pos] != eAnalizeState.Nuri)
          continue;

        alphabetId1 = m_result1[pos];
        if (alphabetFixResult1[alphabetId1] == false)
          continue;

        alphabetId2 = m_result2[pos];
        if (alphabetFixResult2[alphabetId2] == false)
          continue;

        item = m_numbers[alphabetId1].num;

        // item-1にかける
        isLong = true;
        for (nextPos = alphabetId2 + 1; nextPos < alphabetId1; nextPos++)
        {
          if (m_numbers[nextPos].isFix)
            continue;

          if (m_numbers[nextPos].num > item)
          {
            isLong = false;
            break;
          }
        }

        if (isLong == false)
          continue;

        //---
        // item=3の場合のサンプル
        // #^^ __#
        // 0__  142
        //---
        if ((0 < pos && m_line[pos] == eAnalizeState.Non) || (pos + item < m_line.Length && m_line[pos + item] == eAnalizeState.Non))
        {
          // キタ━━━━━━━(゜∀゜)━━━━━━━ !!!!!
          return true;
        }
      }

      return false;
    }




    /// <summary>
    /// __#_
    /// ～～BA@←(C分、バツ分) 
    /// SSSLをみて、L+Sの数を割り出して今の場所にずらしてサイズを合わせて、重なってるところを探す…
    /// </summary>
    private bool Analize_GeneralExBatu()
    {
      // For each direction, it takes two neighbouring unfixed hints whose preceding hint is fixed
      // or absent. left is the nearer one and right the farther one.
      for (int k = 0; k < 2; k++)
      {
        int fNum = (k == 0) ? 1 : -1;
        for (int i = 0; i < m_numbers.Length - 1; i++)
        {
          int alp = k == 0 ? i : m_numbers.Length - 1 - i;
          if (i > 0 && !m_numbers[alp - fNum].isFix)
            continue;

          // このAとBを含むものを探しだそうとした。
          if (m_numbers[alp].isFix)
            continue;

          // このAとBを含む場所を探す
          if (m_numbers[alp + fNum].isFix)
            continue;

          // 不確定数字で、尻尾が固定数字だった場合。

          int left = m_numbers[alp].num;
          int right = m_numbers[alp + fNum].num;

          // Without a preceding hint the search starts at once; otherwise it starts after the
          // first cell whose result1 equals alp. pivotPos is the first blank cell after that,
          // counted from the scan's start, limited to positions that leave room for left+1+right
          // cells.
          int pivotPos = -1;
          bool isReady = false;
          if (i == 0)
          {
            isReady = true;
          }

          //---
          // 位置スライド
          //---
          for (int j = 0; j < m_line.Length - (left + 1 + right) + 1; j++)
          {
            int pos = k == 0 ? j : m_line.Length - 1 - j;
            if (!isReady)
            {
              if (m_result1[pos] == alp)
              {
                isReady = true;
              }
              continue;
            }
            if (m_line[pos] != eAnalizeState.Non)
              continue;

            pivotPos = j;
            break;
          }
          if (pivotPos == -1)
            continue;

          // Hits when, from the pivot, left blank unsettled cells are followed by a blank cell
          // settled as Batu and then a Nuri cell or the line's end. E.g. forward with unfixed
          // hints [2,1] and line ___#: the pivot is 0, cells 0–1 are blank and unsettled, cell 2
          // is settled as Batu and cell 3 is Nuri, so it hits.
          for (int j = 0; j < left + 1 + 1; j++)
          {
            int jj = pivotPos + j;
            int pos = k == 0 ? jj : m_line.Length - 1 - jj;

            // 塗り潰し
            if (j < (left + 1))
            {
              if (m_line[pos] != eAnalizeState.Non)
                break;

              if (j != left)
              {
                if (m_fixState[pos] != eAnalizeState.Non)
                  break;
              }
              else
              {
                if (m_fixState[pos] != eAnalizeState.Batu)
                  break;
              }
              continue;
            }
            // 検証チェック
            else
            {
              if (jj < m_line.Length)
              {
                if (m_line[pos] != eAnalizeState.Nuri)
                  break;

              }
              return true;
            }
          }
        }
      }

      return false;
    }
  }
}

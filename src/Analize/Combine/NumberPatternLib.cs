/*
 * Tests whether a combined hint of m_number painted cells fits in the first keta columns of a
 * column range on two lines, and records one such placement. IsApprove first bounds keta. It then
 * marks every non-Batu cell reachable from the range's first column by crossing lines or stepping
 * right. The width is rejected if too few cells are reachable or the required last-column cell is
 * missing. TrimApprove then removes surplus cells outside a path built column by column. The
 * result stays in m_fetchedPattern, in range-local columns, until GetNurisApproved maps it onto
 * full-length lines.
 */
using System;
using Analize.Single;

namespace Analize.Combine {
    class NumberPatternLib {
        private const int A = 0;
        private const int B = 1;
        private const int AB = 2;

        public enum eCheckMode {
            A, B, AB
        }

        /// <summary>
        /// m_keta and m_fetchedPattern hold the most recent IsApprove attempt, with pattern columns
        /// counted from m_lineRange.start.
        /// </summary>
        int m_number;
        AnalizeStateLines m_lines;
        Range m_lineRange;
        int m_keta;
        BoolLines m_fetchedPattern;

        public NumberPatternLib(int number, AnalizeStateLines lines, Range lineRange) {
            m_number = number;
            m_lines = lines;
            m_lineRange = lineRange;

            m_fetchedPattern = new BoolLines(lineRange.num);
        }

        public Range lineRange {
            get { return m_lineRange; }
        }

        public int keta {
            get { return m_keta; }
        }

        public BoolLines fetchedPattern {
            get { return m_fetchedPattern; }
        }

        public bool IsApprove(int keta, eCheckMode checkMode) {
            Array.Clear(m_fetchedPattern[0], 0, m_fetchedPattern[0].Length);
            Array.Clear(m_fetchedPattern[1], 0, m_fetchedPattern[1].Length);

            m_keta = keta;

            int nuriNum = 0;

            //桁数が不正解
            int min = (m_number + 1) / 2;
            // keta must lie between (m_number+1)/2 and m_number-1 and fit in the range; e.g.
            // m_number 5 allows keta 3 or 4.
            int max = m_number - 1;
            if (keta < min) {
                return false;
            }
            if (keta > max) {
                return false;
            }
            if (keta > m_lineRange.num) {
                return false;
            }

            //総当たり
            if (m_lines[0][lineRange.start] != eAnalizeState.Batu) {
                // The walk starts on line A at the range's first column and falls back to line B
                // if A is Batu there; if both are Batu there is no placement.
                IsApproveSub(0, 0, keta, checkMode, ref nuriNum);
            }
            else if (m_lines[1][lineRange.start] != eAnalizeState.Batu) {
                IsApproveSub(1, 0, keta, checkMode, ref nuriNum);
            }
            else {
                return false;
            }

            if (nuriNum < m_number) {
                return false;
            }

            //指定位置がFALSEの場合は誤り
            switch (checkMode) {
                case eCheckMode.A:
                    if (!m_fetchedPattern[0][keta - 1]) {
                        return false;
                    }
                    break;
                case eCheckMode.B:
                    if (!m_fetchedPattern[1][keta - 1]) {
                        return false;
                    }
                    break;
                case eCheckMode.AB:
                    if (!m_fetchedPattern[0][keta - 1]) {
                        return false;
                    }
                    if (!m_fetchedPattern[1][keta - 1]) {
                        return false;
                    }
                    break;
            }

            if (!TrimApprove(keta, checkMode, ref nuriNum)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Depth-first walk that visits each cell once, crossing to the other line before stepping
        /// right, and stopping at the range or keta edge and at Batu cells. With m_number 5, keta
        /// 3, mode A and no Batu, it marks both lines in columns 0 and 1 plus line A in column 2,
        /// giving nuriNum 5.
        /// </summary>
        private void IsApproveSub(int lineI, int local_n, int keta, eCheckMode checkMode, ref int nuriNum) {
            //調査対象外
            if (local_n >= m_lineRange.num) {
                return;
            }
            if (local_n >= keta) {
                return;
            }
            if (m_fetchedPattern[lineI][local_n]) {
                return;
            }

            int n = m_lineRange.start + local_n;

            //再開点は塗欄だけ発生パターンあり
            if (m_lines[lineI][n] == eAnalizeState.Batu) {
                return;
            }

            //最終マスは、チェックする欄はぬりを許可しない
            if (local_n == keta - 1) {
                switch (checkMode) {
                    case eCheckMode.A:
                        if (lineI == 1) {
                            return;
                        }
                        break;
                    case eCheckMode.B:
                        if (lineI == 0) {
                            return;
                        }
                        break;
                    default:
                        break;
                }
            }

            //調査済みノードへ追加
            m_fetchedPattern[lineI][local_n] = true;
            nuriNum++;

            //再帰呼び出し
            IsApproveSub(1 - lineI, local_n, keta, checkMode, ref nuriNum);
            IsApproveSub(lineI, local_n + 1, keta, checkMode, ref nuriNum);
        }

        //あみだの余り分を消す
        private bool TrimApprove(int keta, eCheckMode checkMode, ref int nuriNum) {
            // Nothing needs trimming when the walk reached exactly m_number cells.
            if (m_number == nuriNum) {
                return true;
            }

            //トリムごとが必ず含まれるマス
            BoolLines defaultFetch = new BoolLines(keta, false);

            //ヒント数字からの拘束引き起こし
            switch (checkMode) {
                // Modes A and B keep the last two columns of the checked line; AB keeps both lines
                // of the last column only.
                case eCheckMode.A:
                    defaultFetch[0][keta - 1] = true;
                    if (keta > 1) {
                        defaultFetch[0][keta - 2] = true;
                    }
                    break;
                case eCheckMode.B:
                    defaultFetch[1][keta - 1] = true;
                    if (keta > 1) {
                        defaultFetch[1][keta - 2] = true;
                    }
                    break;
                case eCheckMode.AB:
                    defaultFetch[0][keta - 1] = true;
                    defaultFetch[1][keta - 1] = true;
                    break;
            }

            //フラグのユニーク判定
            int lastPos = m_lineRange.start;
            // nouriLineNumber is the line the kept path follows, or -1 when undecided. It starts
            // on the line that is Nuri at the first column when the other line is not.
            int nouriLineNumber = -1;
            eAnalizeState lineAState = m_lines[0][lastPos];
            eAnalizeState lineBState = m_lines[1][lastPos];

            if (lineAState == eAnalizeState.Nuri && lineBState != eAnalizeState.Nuri) {
                nouriLineNumber = 0;
            }
            if (lineAState != eAnalizeState.Nuri && lineBState == eAnalizeState.Nuri) {
                nouriLineNumber = 1;
            }

            int activeLineNumber = 1 - nouriLineNumber;
            // In each column before the last, the followed line's cell is kept. The opposite cell
            // is also kept when the followed line is Batu in the next column or the opposite cell
            // is already Nuri, and the line is then chosen again from the next column.
            for (int i = 0; i < keta - 1; i++) {
                if (nouriLineNumber == -1) {
                    //片側しか行けない場合はその方向へ
                    nouriLineNumber = GetTargetLineI(keta, checkMode, i);
                    activeLineNumber = 1 - nouriLineNumber;
                }

                //ぬれるセルへフラグを立てる
                defaultFetch[nouriLineNumber][i] = true;

                //次のマスがバツの場合は反対側もtrue
                if (m_lines[nouriLineNumber][lastPos + i + 1] == eAnalizeState.Batu) {
                    defaultFetch[activeLineNumber][i] = true;
                    nouriLineNumber = -1;
                }

                //反対側がぬりの場合は反対側もtrue
                if (m_lines[activeLineNumber][lastPos + i] == eAnalizeState.Nuri) {
                    defaultFetch[activeLineNumber][i] = true;
                    nouriLineNumber = -1;
                }
            }

            //ぬりマス数が検索対象より上回っている場合
            int nuriNum2 = defaultFetch.CountValue(true);
            if (m_number < nuriNum2) {
                return false;
            }

            //余りを削る
            for (int i = 0; i < 2 && nuriNum > m_number; i++) {
                // Removes fetched cells outside the kept path, line A before line B, over columns
                // 0 to keta-2, until nuriNum equals m_number. With m_number 4, keta 3, mode A and
                // no Nuri or Batu, the path keeps line A in columns 0 to 2, so only B at column 0
                // goes.
                for (int n = 0; n < keta - 1; n++) {
                    if (defaultFetch[i][n] || !m_fetchedPattern[i][n]) {
                        continue;
                    }
                    m_fetchedPattern[i][n] = false;
                    nuriNum--;
                    if (nuriNum == m_number) {
                        break;
                    }
                }
            }

            return true;
        }

        //現時点では決め打ちがないが、RaceConditionが発生しないベースを作りたいため次の手を決め打ちしている
        private int GetTargetLineI(int keta, eCheckMode checkMode, int searchN) {
            // Finds the first column from searchN on that is decided on either line; A is checked
            // before B. Nuri picks that line and Batu picks the other. With nothing decided, mode
            // B gives line B, and modes A and AB give line A.
            int lastPos = m_lineRange.start;
            for (int i = searchN; i < keta - 1; i++) {
                int n = lastPos + i;
                if (m_lines[0][n] == eAnalizeState.Nuri) {
                    return 0;
                }
                if (m_lines[0][n] == eAnalizeState.Batu) {
                    return 1;
                }
                if (m_lines[1][n] == eAnalizeState.Nuri) {
                    return 1;
                }
                if (m_lines[1][n] == eAnalizeState.Batu) {
                    return 0;
                }
            }

            switch (checkMode) {
                case eCheckMode.A:
                    return 0;
                case eCheckMode.B:
                    return 1;
                case eCheckMode.AB:
                    return 0;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Clears nuriLines and copies the first m_keta local columns to absolute positions
        /// start+i, so nuriLines must reach the range end. It reads whatever the latest IsApprove
        /// left, including a partial pattern from a call that returned false.
        /// </summary>
        public void GetNurisApproved(ref BoolLines nuriLines) {
            nuriLines.Clear(false);

            BoolLines fetchedPattern = this.fetchedPattern;
            for (int lineI = 0; lineI < 2; lineI++) {
                for (int i = 0; i < m_keta; i++) {
                    int n = m_lineRange.start + i;
                    if (fetchedPattern[lineI][i]) {
                        nuriLines[lineI][n] = true;
                    }
                }
            }
        }
    }
}

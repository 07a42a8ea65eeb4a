/*
 * Tracks, for each hint of a two-line row, which cells have been matched (approved) to it, and
 * turns that into a map of hint indices per cell. ClearAllApproveNuri resets every hint's mask,
 * and then either CollectApproved overload feeds cells in. One takes approved-id lines from the
 * per-line analyses for a range of hints; the other takes a pattern from a NumberPatternLib. Each
 * collection overwrites a hint's scratch lines and ORs them into its accumulated mask. A line is
 * flagged incorrect once its mask holds more cells than the hint's number. ToApprovedIdLines then
 * writes indices only for hints whose masks hold exactly their number.
 */
using System;
using Analize.Single;

namespace Analize.Combine {
    class CollectApproves {
        private const int A = 0;
        private const int B = 1;
        private const int AB = 2;

        /// <summary>
        /// Per-hint state: nuriLines accumulates every approved cell, and nuriLinesTemp holds the
        /// latest collection before it is merged. m_isIncorrect flags overflow, using index 0 alone
        /// for a combined hint and one entry per line otherwise.
        /// </summary>
        public class ApproveData {
            public ApproveData(int length, NumberCombine number) {
                m_nuriLines = new BoolLines(length);
                m_nuriLinesTemp = new BoolLines(length);
                m_number = number;
                m_isIncorrect = new bool[2];
            }

            private BoolLines m_nuriLines;
            public BoolLines nuriLines {
                get { return m_nuriLines; }
            }

            private BoolLines m_nuriLinesTemp;
            public BoolLines nuriLinesTemp {
                get { return m_nuriLinesTemp; }
            }

            private NumberCombine m_number;
            private bool[] m_isIncorrect;

            public int Length {
                get { return m_nuriLinesTemp[0].Length; }
            }

            public bool IsIncorrect() {
                return m_isIncorrect[0];
            }

            public bool IsIncorrect(int lineI) {
                return m_isIncorrect[lineI];
            }

            public void Clear() {
                if (m_number.isCombine) {
                    m_nuriLines.Clear(false);
                    m_isIncorrect[0] = false;
                }
                else {
                    // A line without a number (negative) is filled with true and flagged
                    // incorrect, so collections skip it. Its count, the full line length, also
                    // never equals the negative number checked in ToApprovedIdLines.
                    for (int i = 0; i < 2; i++) {
                        if (m_number.numbers[i].num >= 0) {
                            m_nuriLines.Clear(i, false);
                            m_isIncorrect[i] = false;
                        }
                        else {
                            m_nuriLines.Clear(i, true);
                            m_isIncorrect[i] = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Rewrites line lineI of the scratch mask to true exactly where approvedIdLine equals
            /// numI; a negative numI clears the line. E.g. ids -1,2,2,0 with numI 2 give F,T,T,F.
            /// </summary>
            public void CollectToTemp(int lineI, int numI, int[] approvedIdLine) {
                int length = Length;

                if (m_isIncorrect[lineI]) {
                    return;
                }

                for (int n = 0; n < length; n++) {
                    if (numI >= 0 && approvedIdLine[n] == numI) {
                        m_nuriLinesTemp[lineI][n] = true;
                    }
                    else {
                        m_nuriLinesTemp[lineI][n] = false;
                    }
                }
            }

            public void CollectToTemp(NumberPatternLib lib) {
                if (m_isIncorrect[0]) {
                    return;
                }

                lib.GetNurisApproved(ref m_nuriLinesTemp);
            }

            /// <summary>
            /// Merges scratch into the accumulated mask by OR, so cells stay until Clear. A
            /// combined hint is checked against the total of both lines, a separate one per line. A
            /// line number of 3 with 3 cells stays valid, and a fourth cell flags it incorrect
            /// until the next Clear.
            /// </summary>
            public void FixApproveTemp() {
                if (m_number.isCombine) {
                    if (m_isIncorrect[0]) {
                        return;
                    }

                    FixApproveTempLine(0);
                    FixApproveTempLine(1);

                    if (m_nuriLines.CountValue(true) > m_number.numbers[0].num) {
                        m_isIncorrect[0] = true;
                    }
                }
                else {
                    for (int lineI = 0; lineI < 2; lineI++) {
                        if (m_isIncorrect[lineI]) {
                            continue;
                        }

                        FixApproveTempLine(lineI);

                        if (m_nuriLines.CountValue(lineI, true) > m_number.numbers[lineI].num) {
                            m_isIncorrect[lineI] = true;
                        }
                    }
                }
            }

            private void FixApproveTempLine(int lineI) {
                for (int i = 0; i < Length; i++) {
                    m_nuriLines[lineI][i] |= m_nuriLinesTemp[lineI][i];
                }
            }
        }

        private ApproveData[] m_approveDatas;
        public ApproveData[] approveDatas {
            get { return m_approveDatas; }
        }

        private bool m_isCollectAllApproves = false;
        public bool isCollectAllApproves {
            set { m_isCollectAllApproves = value; }
            get { return m_isCollectAllApproves; }
        }

        /// <summary>
        /// Gates ToApprovedIdLines. It is set only when hint 0 takes part in a collection or
        /// through the setter, and ClearAllApproveNuri leaves it unchanged.
        /// </summary>
        private bool m_isApproved = false;
        public bool isApproved {
            get { return m_isApproved; }
            set { m_isApproved = value; }
        }

        private HintLine m_hints;

        #region tmp,temp用のオブジェクト
        private BoolLines m_tmpBoolLines;
        private IntLines m_tmpApprovedIdLines;
        #endregion

        public CollectApproves(HintLine hints, int length) {
            m_hints = hints;
            m_approveDatas = new ApproveData[hints.Length];
            for (int i = 0; i < hints.Length; i++) {
                m_approveDatas[i] = new ApproveData(length, hints[i]);
            }

            m_tmpBoolLines = new BoolLines(length);
            m_tmpApprovedIdLines = new IntLines(length);
        }

        private int HintNum {
            get { return m_hints.Length; }
        }

        public void ClearAllApproveNuri() {
            for (int n = 0; n < HintNum; n++) {
                m_approveDatas[n].Clear();
            }
        }

        //承認ヒントNoをすべての座標で記入する
        public void ToApprovedIdLines(IntLines approvedIdLines) {
            // Every cell starts at -1, meaning no hint, and the map stays that way until
            // m_isApproved is set.
            approvedIdLines.Clear(-1);
            if(!m_isApproved) {
                return;
            }

            int length = m_approveDatas[0].Length;
            // Only a hint whose mask holds exactly its number is written. Hints go in index order,
            // so a higher index wins a shared cell.
            for (int n = 0; n < HintNum; n++) {
                BoolLines nuris = m_approveDatas[n].nuriLines;
                NumberCombine hint = m_hints[n];

                for (int lineI = 0; lineI < 2; lineI++) {
                    if (hint.isCombine) {
                        if (nuris.CountValue(true) != hint.numA.num) {
                            continue;
                        }
                    }
                    else {
                        if (nuris.CountValue(lineI, true) != hint.numbers[lineI].num) {
                            continue;
                        }
                    }

                    bool[] nuriLine = nuris[lineI];
                    int[] approvedId = approvedIdLines[lineI];

                    for (int i = 0; i < length; i++) {
                        if (nuriLine[i]) {
                            approvedId[i] = n;
                        }
                    }
                }
            }
        }

        //A,Bウーリを検証する
        public void CollectApproved(AnalizeLineResume analizeA, AnalizeLineResume analizeB) {
            Range range = analizeA.numRange;

            for (int lineI = 0; lineI < 2; lineI++) {
                // A line is skipped when every hint in the range is already incorrect on it; an
                // empty range also counts as all incorrect.
                bool isIncorrect = true;
                for (int i = range.start; i < range.end; i++) {
                    isIncorrect &= m_approveDatas[i].IsIncorrect(lineI);
                }

                if (isIncorrect) {
                    continue;
                }

                AnalizeLineResume analize = lineI == 0 ? analizeA : analizeB;
                int[] approvedId = m_tmpApprovedIdLines[0];
                // approvedId is read after the by-ref call, so whichever array the analysis leaves
                // in it is the one used.
                analize.GetApprovedIdLine(ref approvedId, m_tmpBoolLines[0]);

                for (int i = range.start; i < range.end; i++) {
                    if(i == 0) {
                        m_isApproved = true;
                    }
                    m_approveDatas[i].CollectToTemp(lineI, i, approvedId);
                    m_approveDatas[i].FixApproveTemp();
                }
            }
        }

        //あみだの検証
        public void CollectApproved(int numI, NumberPatternLib lib) {
            if(numI == 0) {
                m_isApproved = true;
            }
            m_approveDatas[numI].CollectToTemp(lib);
            m_approveDatas[numI].FixApproveTemp();
        }
    }
}

/*
 * Holds the hints of a two-line row as NumberCombine entries. Each entry is either one combined
 * number spanning both lines or a pair of per-line numbers, where -1 marks a line with none. Hints
 * are built from given numbers, derived from a painted-cell pattern, or mirrored from another
 * HintLine. Every path then builds per-line views of the numbers and analysis blocks that split
 * the hints into combined ones and runs of separate ones. isCorrect comes from a weighted hint
 * count, except for mirrored hints, which copy it. CheckHintFix later sets each number's isFix
 * flag from an approved-id map and the cell states.
 */
using System;
using System.Collections.Generic;
using Analize.Single;

namespace Analize.Combine {
    public class HintLine {
        private const int A = 0;
        private const int B = 1;
        private const int AB = 2;

        private NumberCombine[] m_numbers;
        private bool m_isCorrect = false;
        private Number[][] m_singleNumberLines;
        private HintLineAnalizeBlock[] m_analizeBlocks;

        /// <summary>
        /// Column i of numberLines gives hint i; a combined hint uses only the line A byte.
        /// </summary>
        public HintLine(byte[][] numberLines, bool[] isCombines, int maxHintNum) {
            m_numbers = new NumberCombine[numberLines[0].Length];
            for (int i = 0; i < numberLines[0].Length; i++) {
                byte numA = numberLines[0][i];
                byte numB = numberLines[1][i];

                if (isCombines[i]) {
                    m_numbers[i] = new NumberCombine(numA);
                }
                else {
                    m_numbers[i] = new NumberCombine(numA, numB);
                }
            }

            CreateSingleNumberLines();
            CreateAnalizeBlocks();

            m_isCorrect = AnalizeCorrect(maxHintNum);
        }

        public HintLine(bool[][] isNuriLines, int maxNumberNum) {
            bool[] a = isNuriLines[0];
            bool[] b = isNuriLines[1];

            int length = a.Length;
            bool[][] temp = new bool[2][];
            temp[0] = new bool[length];
            temp[1] = new bool[length];
            Array.Copy(a, temp[0], length);
            Array.Copy(b, temp[1], length);

            m_numbers = AnalizeHint(temp);
            // A row with no painted cells becomes a single separate hint of 0 and 0.
            if(m_numbers.Length == 0) {
                m_numbers = new NumberCombine[]{ new NumberCombine(0,0)};
            }
            else {
                // When there is no combined hint and a line has no positive number, the last hint
                // gets an explicit 0 on that line. E.g. hints (2,-1),(1,-1) leave line B without
                // numbers, so the last hint becomes (1,0).
                bool[] zero = new bool[] { true, true };

                for(int i = 0; i < m_numbers.Length; i++) {
                    if(m_numbers[i].isCombine) {
                        zero[0] = zero[1] = false;
                        break;
                    }
                    else {
                        if (m_numbers[i].numA.num > 0) {
                            zero[0] = false;
                        }
                        if (m_numbers[i].numB.num > 0) {
                            zero[1] = false;
                        }
                    }
                }

                NumberCombine lastNumber = m_numbers[m_numbers.Length - 1];
                if(zero[0]) {
                    lastNumber.numA.num = 0;
                }
                if(zero[1]) {
                    lastNumber.numB.num = 0;
                }
            }

            CreateSingleNumberLines();
            CreateAnalizeBlocks();

            m_isCorrect = AnalizeCorrect(maxNumberNum);
        }

        private HintLine() {
        }

        public bool isCorrect {
            get { return m_isCorrect; }
        }

        public int Length {
            get { return m_numbers.Length; }
        }

        public NumberCombine this[int i] {
            get { return m_numbers[i]; }
        }

        public Number[][] singleNumberLines {
            get { return m_singleNumberLines; }
        }

        public HintLineAnalizeBlock[] analizeBlocks {
            get { return m_analizeBlocks; }
        }

        /// <summary>
        /// Scans columns, growing one group while a painted cell in the current column continues on
        /// the same line in the next column; count totals the painted cells of both lines. A group
        /// ends at a break or at the last column. It becomes a combined hint if it touched both
        /// lines, otherwise a single-line hint with -1 on the other line. E.g. A = T,T,F,F and B =
        /// F,T,T,F give one combined hint of 4.
        /// </summary>
        private static NumberCombine[] AnalizeHint(bool[][] lines) {
            bool[] lineA = lines[0];
            bool[] lineB = lines[1];
            bool[] isExist = new bool[2];
            List<NumberCombine> list = new List<NumberCombine>();

            int count = 0;
            for (int i = 0; i < lineA.Length; i++) {
                if (lineA[i]) {
                    isExist[0] = true;
                    count++;
                }

                if (lineB[i]) {
                    isExist[1] = true;
                    count++;
                }

                var isRegenerate = false;
                if (isExist[0] || isExist[1]) {
                    if (i == lineA.Length - 1) {
                        isRegenerate = true;
                    }
                    else if(lineA[i] && lineA[i + 1]) {
                    }
                    else if (lineB[i] && lineB[i + 1]) {
                    }
                    else {
                        isRegenerate = true;
                    }
                }

                if (isRegenerate) {
                    if (isExist[0] && isExist[1]) {
                        list.Add(new NumberCombine(count));
                    }
                    else if (isExist[0]) {
                        list.Add(new NumberCombine(count, -1));
                    }
                    else if (isExist[1]) {
                        list.Add(new NumberCombine(-1, count));
                    }

                    isExist[0] = isExist[1] = false;
                    count = 0;
                }
            }

            //数字が増えた場合は再度検証
            while(true) {
                // Each pass pairs a separate hint with the next separate one when the next has no
                // number on a line where the current one has a number. That number moves into the
                // later hint, and the earlier hint survives only if it still holds a number.
                // Passes repeat until nothing moves. E.g. (3,-1),(-1,2) becomes (3,2), and
                // (3,1),(-1,2) becomes (-1,1),(3,2).
                List<NumberCombine> orgList = list;
                list = new List<NumberCombine>();
                bool isChangeNum = false;
                for (int i = 0; i < orgList.Count; i++) {
                    bool isPossibleTwoNumber = false;
                    if (i == orgList.Count - 1) {
                    }
                    else if (orgList[i].isCombine) {
                    }
                    else if (orgList[i + 1].isCombine) {
                    }
                    else if (orgList[i].numA.num >= 0 && orgList[i + 1].numA.num == -1) {
                        isPossibleTwoNumber = true;
                    }
                    else if (orgList[i].numB.num >= 0 && orgList[i + 1].numB.num == -1) {
                        isPossibleTwoNumber = true;
                    }

                    if (isPossibleTwoNumber) {
                        int[] newNumA = new int[] { orgList[i].numA.num, orgList[i + 1].numA.num };
                        int[] newNumB = new int[] { orgList[i].numB.num, orgList[i + 1].numB.num };

                        if (newNumA[1] == -1) {
                            newNumA[1] = newNumA[0];
                            newNumA[0] = -1;
                        }

                        if (newNumB[1] == -1) {
                            newNumB[1] = newNumB[0];
                            newNumB[0] = -1;
                        }

                        if (newNumA[0] >= 0 || newNumB[0] >= 0) {
                            list.Add(new NumberCombine(newNumA[0], newNumB[0]));
                        }
                        list.Add(new NumberCombine(newNumA[1], newNumB[1]));
                        isChangeNum = true;
                        // Skips the partner that was just merged.
                        i++;
                    }
                    else {
                        list.Add(orgList[i]);
                    }
                }

                if(!isChangeNum) {
                    break;
                }
            }

            return list.ToArray();
        }

        private void CreateSingleNumberLines() {
            m_singleNumberLines = new Number[2][];
            m_singleNumberLines[0] = new Number[Length];
            m_singleNumberLines[1] = new Number[Length];

            for (int lineI = 0; lineI < 2; lineI++) {
                Number[] singleNumberLine = m_singleNumberLines[lineI];
                for (int i = 0; i < Length; i++) {
                    singleNumberLine[i] = this[i].numbers[lineI];
                }
            }
        }

        /// <summary>
        /// Each block covers either a combined hint alone or a run of consecutive separate hints.
        /// The index then jumps past the block's range, so blocks follow the hints in order.
        /// </summary>
        private void CreateAnalizeBlocks() {
            List<HintLineAnalizeBlock> list = new List<HintLineAnalizeBlock>();
            for (int i = 0; i < Length; i++) {
                HintLineAnalizeBlock block = new HintLineAnalizeBlock(m_numbers, i);
                list.Add(new HintLineAnalizeBlock(m_numbers, i));
                i += block.numRange.num-1;
            }
            m_analizeBlocks = list.ToArray();
        }

        /// <summary>
        /// Returns true only with at least one combined hint and a weighted count within
        /// maxNumberNum. A combined hint with a number of 3 or more weighs 1.5, and every other
        /// hint weighs 1. E.g. combined 4 plus (2,1) weighs 2.5, which fails a limit of 2 but
        /// passes 3.
        /// </summary>
        private bool AnalizeCorrect(int maxNumberNum) {
            bool isCorrect = false;

            for(int i =0; i < m_numbers.Length; i++) {
                if (m_numbers[i].isCombine) {
                    isCorrect = true;
                }
            }

            float numberNum = 0f;
            for(int i = 0; i < m_numbers.Length; i++) {
                if (m_numbers[i].isCombine) {
                    if(m_numbers[i].numA.num >= 3 || m_numbers[i].numB.num >= 3) {
                        numberNum += 1.5f;
                        continue;
                    }
                }
                
                numberNum++;
            }

            if(maxNumberNum < numberNum) {
                isCorrect = false;
            }

            return isCorrect;
        }

        public void SetFixAll(bool isFix) {
            for (int i = 0; i < m_numbers.Length; i++) {
                m_numbers[i].numA.isFix = isFix;
                m_numbers[i].numB.isFix = isFix;
            }
        }

        public void CheckHintFix(AnalizeStateLines lines, IntLines approveIdLines) {
            // All flags are cleared first, and then every number with at least one approved cell
            // is fixed. The second pass unfixes it again if any of its approved cells fails a
            // check.
            SetFixAll(false);

            int length = lines.LineLength;

            //確定
            for (int lineI = 0; lineI < 2; lineI++) {
                for (int i = 0; i < length; i++) {
                    int hintI = approveIdLines[lineI][i];
                    if (hintI < 0) {
                        continue;
                    }

                    NumberCombine hint = m_numbers[hintI];
                    if (hint.isCombine) {
                        hint.numA.isFix = true;
                    }
                    else {
                        hint.numbers[lineI].isFix = true;
                    }
                }
            }

            //非確定
            for (int lineI = 0; lineI < 2; lineI++) {
                // An approved cell unfixes its number if the cell is not Nuri. It also does so if
                // a neighbour (left, right, or the other line in the same column) is a Hole, or is
                // Nuri without an approved hint. A neighbour approved to any hint passes.
                eAnalizeState[] line = lines[lineI];
                int[] approveIdLine = approveIdLines[lineI];

                for (int i = 0; i < line.Length; i++) {
                    if (approveIdLine[i] < 0) {
                        continue;
                    }

                    NumberCombine hint = m_numbers[approveIdLine[i]];
                    bool isMustFalse = false;
                    if (line[i] != eAnalizeState.Nuri) {
                        isMustFalse = true;
                    }
                    else {
                        for (int n = 0; n < 3; n++) {
                            int offsetX = 0;
                            int offsetY = 0;
                            switch (n) {
                                case 0:
                                    offsetX = -1;
                                    offsetY = 0;
                                    break;
                                case 1:
                                    offsetX = 1;
                                    offsetY = 0;
                                    break;
                                case 2:
                                    offsetX = 0;
                                    // 1 - 2*lineI points to the other line: +1 from line A and -1
                                    // from line B.
                                    offsetY = 1 - lineI - lineI;
                                    break;
                            }

                            int findI = i + offsetX;
                            int findLine = lineI + offsetY;

                            // Left and right neighbours past the row ends are ignored, while the
                            // vertical neighbour always exists.
                            if (findI < 0 || findI >= length) {
                                continue;
                            }

                            if (lines[findLine][findI] == eAnalizeState.Hole) {
                                isMustFalse = true;
                                break;
                            }

                            //ぬりだけど承認されてない
                            if(approveIdLines[findLine][findI] < 0 && lines[findLine][findI] == eAnalizeState.Nuri) {
                                isMustFalse = true;
                                break;
                            }
                        }
                    }

                    if (isMustFalse) {
                        if (hint.isCombine) {
                            hint.numA.isFix = false;
                        }
                        else {
                            hint.numbers[lineI].isFix = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the row: hint order is reversed, and a separate hint swaps its A and B numbers
        /// while a combined one keeps its number. isCorrect is copied rather than recomputed.
        /// </summary>
        public static HintLine CreateReverse(HintLine orgHints, int maxHintNum) {
            HintLine hints = new HintLine();
            hints.m_numbers = new NumberCombine[orgHints.Length];
            for (int i = 0; i < orgHints.Length; i++) {
                NumberCombine orgNumber = orgHints[orgHints.Length - 1 - i];
                if (orgNumber.isCombine) {
                    hints.m_numbers[i] = new NumberCombine(orgNumber.numA.num);
                }
                else {
                    hints.m_numbers[i] = new NumberCombine(orgNumber.numB.num, orgNumber.numA.num);
                }
            }

            hints.m_isCorrect = orgHints.m_isCorrect;
            hints.CreateSingleNumberLines();
            hints.CreateAnalizeBlocks();
            return hints;
        }

        //ラインが重複しない位置にある数字の検証
        public class HintLineAnalizeBlock {
            private Range m_numRange;
            private int m_requireSpace;
            private int m_requireForLeftNumbers;
            private bool m_isCombine;

            /// <summary>
            /// Separate hints extend the range until the next combined hint or the end.
            /// requireSpace sums the hints inside the range and requireForLeftNumbers sums those
            /// after it. A combined hint counts (numA+1)/2 and a separate one its Sum; e.g. a
            /// combined 5 counts 3.
            /// </summary>
            public HintLineAnalizeBlock(NumberCombine[] numbers, int startNumI) {
                m_isCombine = numbers[startNumI].isCombine;

                if (m_isCombine) {
                    m_numRange = new Range(startNumI, startNumI + 1);
                }
                else {
                    m_numRange = new Range(startNumI, startNumI + 1);
                    while (m_numRange.end < numbers.Length) {
                        if (numbers[m_numRange.end].isCombine) {
                            break;
                        }
                        numRange.end++;
                    }
                }

                m_requireSpace = 0;
                m_requireForLeftNumbers = 0;

                for (int i = startNumI; i < numbers.Length; i++) {
                    NumberCombine number = numbers[i];
                    int num = 0;

                    if (number.isCombine) {
                        num = (number.numA.num + 1) / 2;
                    }
                    else {
                        num = number.Sum;
                    }

                    if (i < m_numRange.end) {
                        m_requireSpace += num;
                    }
                    else {
                        m_requireForLeftNumbers += num;
                    }
                }
            }
            public Range numRange {
                get { return m_numRange; }
            }
            public int requireSpace {
                get { return m_requireSpace; }
            }
            public int requireForLeftNumbers {
                get { return m_requireForLeftNumbers; }
            }

            public bool isCombine {
                get { return m_isCombine; }
            }
        }

        /// <summary>
        /// Returns the internal array itself, so changes made through it alter this HintLine.
        /// </summary>
        public static implicit operator NumberCombine[](HintLine hints) {
            return hints.m_numbers;
        }
    }
}

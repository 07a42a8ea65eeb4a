/*
 * Searches recursively for ways to place a hint line's analysis blocks across two rows of cell
 * states, row 0 (A) and row 1 (B), and reports whether any placement fits. ApprovesSub handles one
 * block per stack level. It sends the block either to the separate path, which fits each row's
 * numbers on its own inside a growing segment, or to the combine path, which slides one block
 * spanning both rows. Each placement puts a Batu after the block and recurses on the rest of the
 * line. A ResultArray memoizes each level's outcome by edge type and last painted column, so
 * repeated sub-searches are skipped. In collect-all mode successful placements go to
 * CollectApproves and the search keeps going; otherwise it stops at the first Approved result.
 */
using System;

namespace Analize.Combine
{
	internal class AnalizeCombineLineSub
	{
		private const int A = 0;
		private const int B = 1;
		private const int AB = 2;

		public enum eApprovesSubRet
		{
			Unknown,
			Approved,
			Incrrect,
			Collected,
		}

		/// <summary>
		/// Memo table indexed by stack level, edge type and the block's last painted column.
		/// Entries start as Unknown, the enum's default value, which means that sub-search has not
		/// run yet.
		/// </summary>
		public class ResultArray
		{
			private eApprovesSubRet[][][] m_result;

			public ResultArray(int stackNum, int lineLength)
			{
				m_result = new eApprovesSubRet[stackNum][][];
				for (int i = 0; i < stackNum; ++i)
				{
					m_result[i] = new eApprovesSubRet[(int)eEdgeType.Max][];
					for (int j = 0; j < (int)eEdgeType.Max; ++j)
					{
						m_result[i][j] = new eApprovesSubRet[lineLength];
					}
				}
			}

			public eApprovesSubRet this[int stackLevel, eEdgeType edge, int lastNuriPos]
			{
				get
				{
					return m_result[stackLevel][(int)edge][lastNuriPos];
				}
				set
				{
					m_result[stackLevel][(int)edge][lastNuriPos] = value;
				}
			}
		}

		/// <summary>
		/// Deferred write of one sub-search result into the memo slot chosen at construction.
		/// MargeApprovesSubRet runs it for every result, Incrrect included.
		/// </summary>
		private class MargeApprovesSubRet_CheckedArrayOp
		{
			public ResultArray m_resultArray;
			public int m_stackLevel;
			public eEdgeType m_edge;
			public int m_lastNuriPos;

			public MargeApprovesSubRet_CheckedArrayOp(ResultArray resultArray, int stackLevel, eEdgeType edge, int lastNuriPos)
			{
				m_resultArray = resultArray;
				m_stackLevel = stackLevel;
				m_edge = edge;
				m_lastNuriPos = lastNuriPos;
			}
			public void Exec(eApprovesSubRet approvesSubRet)
			{
				m_resultArray[m_stackLevel, m_edge, m_lastNuriPos] = approvesSubRet;
			}
		}

		/// <summary>
		/// Deferred recording of a separate placement's two row analyses. MargeApprovesSubRet runs
		/// it only when the sub-search returns Approved or Collected.
		/// </summary>
		private class MargeApprovesSubRet_SepareteOp
		{
			private Analize.Single.AnalizeLineResume m_analizeA;
			private Analize.Single.AnalizeLineResume m_analizeB;

			public MargeApprovesSubRet_SepareteOp(Analize.Single.AnalizeLineResume analizeA, Analize.Single.AnalizeLineResume analizeB)
			{
				m_analizeA = analizeA;
				m_analizeB = analizeB;
			}
			public void Exec(CollectApproves collect)
			{
				collect.CollectApproved(m_analizeA, m_analizeB);
			}
		}


		/// <summary>
		/// Deferred recording of a combine placement, passing the block's first hint index and the
		/// pattern library.
		/// </summary>
		private class MargeApprovesSubRet_CombineOp
		{
			private int m_numI;
			private NumberPatternLib m_lib;

			public MargeApprovesSubRet_CombineOp(NumberPatternLib lib, int numI)
			{
				m_numI = numI;
				m_lib = lib;
			}
			public void Exec(CollectApproves collect)
			{
				collect.CollectApproved(m_numI, m_lib);
			}
		}

		/// <summary>
		/// stackLevel is the index of the next block in orgHintLine.analizeBlocks, and orgLineRange
		/// is the part of both rows not yet covered. Collected cells are cleared only on the
		/// top-level call, so results build up across the whole recursion.
		/// </summary>
		public static eApprovesSubRet ApprovesSub(int stackLevel, HintLine orgHintLine, AnalizeStateLines orgLines, Range orgLineRange, CollectApproves collect, ResultArray resultArray)
		{
			if (stackLevel == 0)
			{
				collect.ClearAllApproveNuri();
			}

			// Once every block is placed, the leftover range must hold no Nuri in either row,
			// because a painted cell there would belong to no block.
			if (stackLevel >= orgHintLine.analizeBlocks.Length)
			{
				for (int i = orgLineRange.start; i < orgLineRange.end; ++i)
				{
					if (orgLines[0][i] == eAnalizeState.Nuri) {
						return eApprovesSubRet.Incrrect;
					}
					if (orgLines[1][i] == eAnalizeState.Nuri) {
						return eApprovesSubRet.Incrrect;
					}
				}
				// In collect-all mode success is reported as Collected, so callers keep searching
				// instead of stopping.
				if (collect.isCollectAllApproves) {
					return eApprovesSubRet.Collected;
				}
				return eApprovesSubRet.Approved;
			}

			HintLine.HintLineAnalizeBlock analizeBlock = orgHintLine.analizeBlocks[stackLevel];

			if (analizeBlock.isCombine)
			{
				return IsLineApproves_Combine(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray);
			}
			else {
				return IsLineApproves_Separate(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray);
			}
		}

		/// <summary>
		/// Tries every end for the segment that holds this block's numbers on the two rows
		/// separately. tmpLineA is row A with Batu put wherever row B is already Nuri, so A's
		/// placement cannot paint those columns; these marks build up as the segment grows.
		/// </summary>
		private static eApprovesSubRet IsLineApproves_Separate(int stackLevel, HintLine orgHintLine, AnalizeStateLines orgLines, Range orgLineRange, CollectApproves collect, ResultArray resultArray)
		{
			eApprovesSubRet approvesRet = eApprovesSubRet.Incrrect;
			HintLine.HintLineAnalizeBlock analizeBlock = orgHintLine.analizeBlocks[stackLevel];
			eAnalizeState[] tmpLineA = new eAnalizeState[orgLines.LineLength];
			Array.Copy(orgLines[0], tmpLineA, orgLines.LineLength);
			int requiredSpace = analizeBlock.requireSpace;
			int requireForLeftNumbers = analizeBlock.requireForLeftNumbers;
			Range lineRanges = new Range(orgLineRange.start, orgLineRange.start + 1);
			// The segment grows one cell at a time while leaving requireForLeftNumbers cells for
			// later blocks; for example, range [0,10) with requireForLeftNumbers 2 lets the end
			// reach 8.
			for (int len = orgLineRange.end - requireForLeftNumbers; lineRanges.end <= len; lineRanges.end += 1)
			{
				// A column painted in both rows cannot be fitted. Every longer segment also
				// contains this column, so the whole loop ends here.
				if (orgLines[1][lineRanges.end - 1] == eAnalizeState.Nuri) {
					if (orgLines[0][lineRanges.end - 1] == eAnalizeState.Nuri) {
						return approvesRet;
					}
					tmpLineA[lineRanges.end - 1] = eAnalizeState.Batu;
				}
				if (lineRanges.num < requiredSpace) {
					continue;
				}
				// No block can end on a column that is Batu in both rows, and SeparateSub needs
				// one row to end its block on the segment's last column.
				if (orgLines[0][lineRanges.end - 1] == eAnalizeState.Batu && orgLines[1][lineRanges.end - 1] == eAnalizeState.Batu) {
					continue;
				}
				if (MargeApprovesSubRet(ref approvesRet, collect, IsLineApproves_SeparateSub(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray, tmpLineA, lineRanges))) {
					return approvesRet;
				}
			}
			return approvesRet;
		}

		/// <summary>
		/// Goes through each approved placement of the block's numbers in row A within lineRange,
		/// and for each one every approved placement in row B. It then recurses on the cells after
		/// lineRange.
		/// </summary>
		private static eApprovesSubRet IsLineApproves_SeparateSub(int stackLevel, HintLine orgHintLine, AnalizeStateLines orgLines, Range orgLineRange, CollectApproves collect, ResultArray resultArray, eAnalizeState[] tmpLineA, Range lineRange)
		{
			eApprovesSubRet approvesRet = eApprovesSubRet.Incrrect;
			HintLine.HintLineAnalizeBlock analizeBlock = orgHintLine.analizeBlocks[stackLevel];
			Range analizeBlockRange = analizeBlock.numRange;
			Analize.Single.AnalizeLineResume analA = new Analize.Single.AnalizeLineResume(orgHintLine.singleNumberLines[0], analizeBlockRange, tmpLineA, lineRange);
			int lastNuriPosA;
			// A negative value ends the enumeration. 1024 is mapped to -1, so that placement
			// counts as not reaching the segment's last column.
			while ((lastNuriPosA = analA.GetLineApprovedEndPos()) >= 0)
			{
				if (lastNuriPosA == 1024) {
					lastNuriPosA = -1;
				}
				// A block ending on the segment's last column must not be followed by a Nuri in
				// the same row, because it would then touch that painted cell.
				if (lastNuriPosA == lineRange.end - 1 && lastNuriPosA + 1 < orgLineRange.end && orgLines[0][lastNuriPosA + 1] == eAnalizeState.Nuri) {
					continue;
				}
				eAnalizeState[] tmpLineB = new eAnalizeState[orgLines.LineLength];
				Array.Copy(orgLines[1], tmpLineB, orgLines.LineLength);
				bool[] nuris = analA.GetNurisApproved();
				// Columns painted by this A placement become Batu in row B's copy, so B cannot
				// paint them.
				for (int i = lineRange.start; i < lineRange.end; ++i)
				{
					if (nuris[i]) {
						tmpLineB[i] = eAnalizeState.Batu;
					}
				}
				Analize.Single.AnalizeLineResume analB = new Analize.Single.AnalizeLineResume(orgHintLine.singleNumberLines[1], analizeBlockRange, tmpLineB, lineRange);
				int lastNuriPosB;
				while ((lastNuriPosB = analB.GetLineApprovedEndPos()) >= 0)
				{
					if (lastNuriPosB == 1024) {
						lastNuriPosB = -1;
					}
					if (lastNuriPosB == lineRange.end - 1 && lastNuriPosB + 1 < orgLineRange.end && orgLines[1][lastNuriPosB + 1] == eAnalizeState.Nuri) {
						continue;
					}
					// Pairs where neither row reaches the segment's last column are skipped. Only
					// pairs touching the segment end are passed on, and that column is the memo
					// key.
					if (lastNuriPosA < lineRange.end - 1 && lastNuriPosB < lineRange.end - 1) {
						continue;
					}
					AnalizeStateLines newLines = new AnalizeStateLines(orgLines.ToArrays());
					Range newLineRange = new Range(lineRange.end, orgLineRange.end);
					eEdgeType edgeType = eEdgeType.Max;
					// When A ends on the last column, a known memo result for edge A at that
					// column skips the recursion, though a Collected result is still recorded for
					// this pair. A Batu is then set just after the block in a fresh copy of row A,
					// so the next block cannot touch it.
					if (lastNuriPosA == lineRange.end - 1) {
						eApprovesSubRet r = resultArray[stackLevel, eEdgeType.A, lineRange.end - 1];
						if (r != eApprovesSubRet.Unknown) {
							if (r == eApprovesSubRet.Collected && collect.isCollectAllApproves) {
								collect.CollectApproved(analA, analB);
								MargeApprovesSubRet(ref approvesRet, collect, r);
							}
							continue;
						}
						edgeType = eEdgeType.A;
						if (lastNuriPosA + 1 < orgLineRange.end && newLines[0][lastNuriPosA + 1] != eAnalizeState.Batu) {
							newLines[0] = new eAnalizeState[orgLines[0].Length];
							Array.Copy(orgLines[0], newLines[0], orgLines[0].Length);
							newLines[0][lastNuriPosA + 1] = eAnalizeState.Batu;
						}
					}
					// Same for row B. When both rows end on the last column, the edge type and
					// memo slot used are B's.
					if (lastNuriPosB == lineRange.end - 1) {
						eApprovesSubRet r = resultArray[stackLevel, eEdgeType.B, lineRange.end - 1];
						if (r != eApprovesSubRet.Unknown) {
							if (r == eApprovesSubRet.Collected && collect.isCollectAllApproves) {
								collect.CollectApproved(analA, analB);
								MargeApprovesSubRet(ref approvesRet, collect, r);
							}
							continue;
						}
						edgeType = eEdgeType.B;
						if (lastNuriPosB + 1 < orgLineRange.end && newLines[1][lastNuriPosB + 1] != eAnalizeState.Batu) {
							newLines[1] = new eAnalizeState[orgLines[1].Length];
							Array.Copy(orgLines[1], newLines[1], orgLines[1].Length);
							newLines[1][lastNuriPosB + 1] = eAnalizeState.Batu;
						}
					}
					// Recurse on the rest of the line; the result is memoized and, on success,
					// this pair of row analyses is collected.
					if (MargeApprovesSubRet(ref approvesRet, collect, new MargeApprovesSubRet_CheckedArrayOp(resultArray, stackLevel, edgeType, lineRange.end - 1), new MargeApprovesSubRet_SepareteOp(analA, analB), ApprovesSub(stackLevel + 1, orgHintLine, newLines, newLineRange, collect, resultArray)))
					{
						return approvesRet;
					}
				}
			}
			return approvesRet;
		}

		/// <summary>
		/// Slides the start of a block that spans both rows across the range. Starts stop short by
		/// requiredSpace + requireForLeftNumbers - 1 cells; for example, range [0,10) with
		/// requiredSpace 3 and requireForLeftNumbers 2 gives lineRangeEnd 6, so starts 0 to 5 are
		/// tried.
		/// </summary>
		private static eApprovesSubRet IsLineApproves_Combine(int stackLevel, HintLine orgHintLine, AnalizeStateLines orgLines, Range orgLineRange, CollectApproves collect, ResultArray resultArray)
		{
			eApprovesSubRet approvesRet = eApprovesSubRet.Incrrect;
			HintLine.HintLineAnalizeBlock analizeBlock = orgHintLine.analizeBlocks[stackLevel];
			int requiredSpace = analizeBlock.requireSpace;
			int requireForLeftNumbers = analizeBlock.requireForLeftNumbers;
			int lineRangeEnd = orgLineRange.end - (requiredSpace + requireForLeftNumbers - 1);
			Range lineRange = new Range(orgLineRange);
			for (; lineRange.start < lineRangeEnd; ++lineRange.start)
			{
				// A start column that is Batu in both rows cannot hold any part of the block.
				if (orgLines[0][lineRange.start] == eAnalizeState.Batu && orgLines[1][lineRange.start] == eAnalizeState.Batu) {
					continue;
				}
				if (MargeApprovesSubRet(ref approvesRet, collect, IsLineApproves_CombineSub(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray, lineRange)))
				{
					return approvesRet;
				}
				// A Nuri at this start must be covered by this block, since a later start would
				// leave it unpainted, so the search stops after this start.
				if (orgLines[0][lineRange.start] == eAnalizeState.Nuri || orgLines[1][lineRange.start] == eAnalizeState.Nuri)
				{
					return approvesRet;
				}
			}
			return approvesRet;
		}

		/// <summary>
		/// Tries each column width keta for a combined block of analizeBlockNumber cells starting
		/// at lineRange.start. Widths run from half the number, rounded up, to one less than the
		/// number; for example, number 5 tries widths 3 and 4. nuriPos is the block's last column,
		/// and each width is tried ending in row A, in row B, or in both.
		/// </summary>
		private static eApprovesSubRet IsLineApproves_CombineSub(int stackLevel, HintLine orgHintLine, AnalizeStateLines orgLines, Range orgLineRange, CollectApproves collect, ResultArray resultArray, Range lineRange)
		{
			eApprovesSubRet approvesRet = eApprovesSubRet.Incrrect;
			HintLine.HintLineAnalizeBlock analizeBlock = orgHintLine.analizeBlocks[stackLevel];
			Range analizeBlockRange = analizeBlock.numRange;
			int analizeBlockNumber = orgHintLine[analizeBlockRange.start].numA.num;
			int orgLineLength = orgLines[0].Length;
			NumberPatternLib lib = new NumberPatternLib(analizeBlockNumber, orgLines, lineRange);

			for (int keta = (analizeBlockNumber + 1) / 2; keta < analizeBlockNumber; ++keta)
			{
				// A width beyond the remaining range cannot fit, and every later width is larger.
				if (keta > lineRange.num)
				{
					break;
				}
				bool isChecked = false;
				int nuriPos = lineRange.start + keta - 1;
				// Ending in A needs A's cell there not Batu, B's cell not Nuri, and no Nuri right
				// after in row A. The full row length, not the range end, decides whether a next
				// cell exists.
				if (orgLines[0][nuriPos] != eAnalizeState.Batu && orgLines[1][nuriPos] != eAnalizeState.Nuri)
				{
					if (nuriPos >= orgLineLength - 1 || orgLines[0][nuriPos + 1] != eAnalizeState.Nuri)
					{
						eEdgeType edgeType = eEdgeType.A;
						if (IsLineApproves_CombineSub2(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray, lineRange, ref approvesRet, ref isChecked, lib, keta, edgeType))
						{
							return approvesRet;
						}
					}
				}
				if (orgLines[1][nuriPos] != eAnalizeState.Batu && orgLines[0][nuriPos] != eAnalizeState.Nuri)
				{
					if (nuriPos >= orgLineLength - 1 || orgLines[1][nuriPos + 1] != eAnalizeState.Nuri)
					{
						eEdgeType edgeType = eEdgeType.B;
						if (IsLineApproves_CombineSub2(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray, lineRange, ref approvesRet, ref isChecked, lib, keta, edgeType))
						{
							return approvesRet;
						}
					}
				}
				// The both-rows ending is tried only when neither single-row ending matched the
				// pattern library.
				if (isChecked) {
					continue;
				}
				if (orgLines[0][nuriPos] != eAnalizeState.Batu && orgLines[1][nuriPos] != eAnalizeState.Batu)
				{
					if (nuriPos >= orgLineLength - 1 || orgLines[0][nuriPos + 1] != eAnalizeState.Nuri && orgLines[1][nuriPos + 1] != eAnalizeState.Nuri)
					{
						eEdgeType edgeType = eEdgeType.AB;
						if (IsLineApproves_CombineSub2(stackLevel, orgHintLine, orgLines, orgLineRange, collect, resultArray, lineRange, ref approvesRet, ref isChecked, lib, keta, edgeType))
						{
							return approvesRet;
						}
					}
				}
			}

			return approvesRet;
		}


		/// <summary>
		/// Asks NumberPatternLib whether width keta with the given ending fits. If it does, the
		/// method either reuses the memo result for this level, edge and last column, or puts Batu
		/// after the block in the ending row or rows and recurses on the cells after nuriPos.
		/// isChecked is set whenever the pattern fits, whatever the outcome. The return value is
		/// true only when the caller should return at once.
		/// </summary>
		private static bool IsLineApproves_CombineSub2(int stackLevel, HintLine orgHintLine, AnalizeStateLines orgLines, Range orgLineRange, CollectApproves collect, ResultArray resultArray, Range lineRange, ref eApprovesSubRet ret, ref bool isChecked, NumberPatternLib lib, int keta, eEdgeType edgeType)
		{
			int nuriPos = lineRange.start + keta - 1;
			Range analizeBlockRange = orgHintLine.analizeBlocks[stackLevel].numRange;
			NumberPatternLib.eCheckMode cm = NumberPatternLib.eCheckMode.A;
			switch (edgeType)
			{
				case eEdgeType.A: cm = NumberPatternLib.eCheckMode.A; break;
				case eEdgeType.B: cm = NumberPatternLib.eCheckMode.B; break;
				case eEdgeType.AB: cm = NumberPatternLib.eCheckMode.AB; break;
			}

			if (lib.IsApprove(keta, cm))
			{
				eApprovesSubRet r = resultArray[stackLevel, edgeType, nuriPos];
				if (r != eApprovesSubRet.Unknown)
				{
					isChecked = true;
					if (r == eApprovesSubRet.Collected && collect.isCollectAllApproves) {
						collect.CollectApproved(analizeBlockRange.start, lib);
					}
					return MargeApprovesSubRet(ref ret, collect, r);
				}
				isChecked = true;
				AnalizeStateLines newLines = new AnalizeStateLines(orgLines.ToArrays());
				// No Batu separator is written when the block ends on the row's last cell.
				if (nuriPos < orgLines.LineLength - 1)
				{
					switch (edgeType)
					{
					case eEdgeType.A:  newLines[0][nuriPos + 1] = eAnalizeState.Batu; break;
					case eEdgeType.B:  newLines[1][nuriPos + 1] = eAnalizeState.Batu; break;
					case eEdgeType.AB: newLines[0][nuriPos + 1] = eAnalizeState.Batu;
									   newLines[1][nuriPos + 1] = eAnalizeState.Batu;
						break;
					}
				}

				if (MargeApprovesSubRet(ref ret, collect,
					new MargeApprovesSubRet_CheckedArrayOp(resultArray, stackLevel, edgeType, nuriPos),
					new MargeApprovesSubRet_CombineOp(lib, analizeBlockRange.start),
					ApprovesSub(stackLevel + 1, orgHintLine, newLines, new Range(nuriPos + 1, orgLineRange.end), collect, resultArray)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Merges a memoized result with no memo write and no collect step.
		/// </summary>
		private static bool MargeApprovesSubRet(ref eApprovesSubRet ret, CollectApproves collect, eApprovesSubRet approvesSubRet)
		{
			return MargeApprovesSubRet(ref ret, collect, null, null, null, approvesSubRet);
		}

		private static bool MargeApprovesSubRet(ref eApprovesSubRet ret, CollectApproves collect, MargeApprovesSubRet_CheckedArrayOp checkedArrayOp, MargeApprovesSubRet_SepareteOp separateOp, eApprovesSubRet approvesSubRet)
		{
			return MargeApprovesSubRet(ref ret, collect, checkedArrayOp, separateOp, null, approvesSubRet);
		}

		private static bool MargeApprovesSubRet(ref eApprovesSubRet ret, CollectApproves collect, MargeApprovesSubRet_CheckedArrayOp checkedArrayOp, MargeApprovesSubRet_CombineOp combineOp, eApprovesSubRet approvesSubRet)
		{
			return MargeApprovesSubRet(ref ret, collect, checkedArrayOp, null, combineOp, approvesSubRet);
		}

		/// <summary>
		/// Writes approvesSubRet to the memo, and on Approved or Collected runs the collect step
		/// and sets ret to Collected. Outside collect-all mode ret is then overwritten with
		/// approvesSubRet, and true is returned on Approved so callers return at once. In
		/// collect-all mode it returns false every time, so every placement is explored and ret
		/// stays Collected once any has succeeded.
		/// </summary>
		private static bool MargeApprovesSubRet(ref eApprovesSubRet ret, CollectApproves collect, MargeApprovesSubRet_CheckedArrayOp checkedArrayOp, MargeApprovesSubRet_SepareteOp separateOp, MargeApprovesSubRet_CombineOp combineOp, eApprovesSubRet approvesSubRet)
		{
			if (checkedArrayOp != null) {
				checkedArrayOp.Exec(approvesSubRet);
			}
			if (approvesSubRet == eApprovesSubRet.Collected || approvesSubRet == eApprovesSubRet.Approved)
			{
				if (separateOp != null) {
					separateOp.Exec(collect);
				}
				if (combineOp != null) {
					combineOp.Exec(collect);
				}
				ret = eApprovesSubRet.Collected;
			}
			if (!collect.isCollectAllApproves) {
				ret = approvesSubRet;
				return ret == eApprovesSubRet.Approved;
			}
			return false;
		}
	}
}

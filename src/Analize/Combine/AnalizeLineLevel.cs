/*
 * Grades a combined line's difficulty by checking, for each approved block, whether its cells are
 * already settled on one or both rows. GetLevel tries levels upward from Zero and returns the
 * first whose test passes: the FixNuri test, then the FixBatu test, then Combine_Unknown, which
 * always passes when reached. Both tests build per-row flags for each block id from
 * m_approvedIdLines, where a negative value marks a cell in no block. They then match those flags
 * against whether each hint number is already fixed.
 */
namespace Analize.Combine
{
	internal class AnalizeLineLevel
	{
		private const int A = 0;
		private const int B = 1;
		private const int AB = 2;

		HintLine m_hints;
		AnalizeStateLines m_lines;
		IntLines m_approvedIdLines;

		public AnalizeLineLevel(HintLine hints, AnalizeStateLines lines, IntLines approvedIdLines)
		{
			m_hints = hints;
			m_lines = lines;
			m_approvedIdLines = approvedIdLines;
		}

		/// <summary>
		/// Levels without a case in the switch never qualify; if the loop reaches Max the result is
		/// Zero.
		/// </summary>
		public eLineLevel GetLevel()
		{
			eLineLevel level = eLineLevel.Zero;
			while (level < eLineLevel.Max)
			{

				bool isLevelIn = false;
				switch (level)
				{
					case eLineLevel.Zero:
						isLevelIn = false;
						break;
					case eLineLevel.Combine_FixNuri:
						isLevelIn = Analize_FixNuri();
						break;
					case eLineLevel.Combine_FixBatu:
						isLevelIn = Analize_FixBatu();
						break;
					case eLineLevel.Combine_Unknown:
						isLevelIn = true;
						break;
				}
				if (isLevelIn) {
					return level;
				}

				++level;
			}
			return eLineLevel.Zero;
		}

		/// <summary>
		/// True when some unfixed hint has a block on a row that still has Unknown cells, and whose
		/// non-Nuri cells touch only Batu cells outside every block. A combined hint needs this on
		/// both rows.
		/// </summary>
		private bool Analize_FixNuri()
		{
			BoolLines checkBlocks = new BoolLines(m_hints.Length);

			for (int emI = 0; emI < 2; ++emI)
			{
				for (int linePosI = 0; linePosI < m_lines.LineLength; ++linePosI)
				{
					int blockI = m_approvedIdLines[emI][linePosI];
					if (blockI >= 0 && m_lines[emI][linePosI] == eAnalizeState.Unknown)
					{
						checkBlocks[emI][blockI] = true;
					}
				}
			}

			for (int emI = 0; emI < 2; ++emI)
			{
				for (int linePosI = 0; linePosI < m_lines.LineLength; ++linePosI)
				{
					int blockI = m_approvedIdLines[emI][linePosI];
					if (blockI < 0) {
						continue;
					}
					if (m_lines[emI][linePosI] == eAnalizeState.Nuri) {
						continue;
					}

					// Neighbours checked are left and right on the same row, then the same column
					// on the other row; 1 - emI - emI turns row 0 into 1 and row 1 into 0.
					for (int nextI = 0; nextI < 3; ++nextI)
					{
						int nextStepLinePos = 0;
						int nextStepEm = 0;
						switch (nextI)
						{
						case 0:
							nextStepLinePos = -1;
							nextStepEm = 0;
							break;
						case 1:
							nextStepLinePos = +1;
							nextStepEm = 0;
							break;
						case 2:
							nextStepLinePos = 0;
							nextStepEm = 1 - emI - emI;
							break;
						}
						int nextLinePos = linePosI + nextStepLinePos;
						int nextEm = emI + nextStepEm;

						if (nextLinePos < 0 || nextLinePos >= m_lines.LineLength) {
							continue;
						}

						// Neighbours inside any block are ignored.
						if (m_approvedIdLines[nextEm][nextLinePos] >= 0) {
							continue;
						}

						if (m_lines[nextEm][nextLinePos] != eAnalizeState.Batu)
						{
							// A neighbour outside every block that is not Batu leaves the block
							// open; the flag is cleared on the cell's own row emI.
							checkBlocks[emI][blockI] = false;
							break;
						}
					}
				}
			}

			// A combined hint uses numA and needs both rows flagged. A separate hint checks
			// numbers[0] against row 0 and numbers[1] against row 1.
			for (int blockI = 0; blockI < m_hints.Length; ++blockI)
			{
				if (m_hints[blockI].isCombine)
				{
					if (!m_hints[blockI].numA.isFix
						&& checkBlocks[0][blockI]
						&& checkBlocks[1][blockI])
					{
						return true;
					}
				}
				else {
					if (!m_hints[blockI].numbers[0].isFix
						&& checkBlocks[0][blockI])
					{
						return true;
					}

					if (!m_hints[blockI].numbers[1].isFix
						&& checkBlocks[1][blockI])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True when some unfixed hint has a block whose approved cells on a row are all already
		/// Nuri; a combined hint again needs both rows.
		/// </summary>
		private bool Analize_FixBatu()
		{
			BoolLines checkBlocks = new BoolLines(m_hints.Length);

			for (int emI = 0; emI < 2; ++emI)
			{
				for (int linePosI = 0; linePosI < m_lines.LineLength; ++linePosI)
				{
					int blockI = m_approvedIdLines[emI][linePosI];
					if (blockI >= 0)
					{
						checkBlocks[emI][blockI] = true;
					}
				}
			}

			for (int emI = 0; emI < 2; ++emI)
			{
				for (int linePosI = 0; linePosI < m_lines.LineLength; ++linePosI)
				{
					int blockI = m_approvedIdLines[emI][linePosI];
					if (blockI >= 0 && m_lines[emI][linePosI] != eAnalizeState.Nuri)
					{
						checkBlocks[emI][blockI] = false;
					}
				}
			}

			for (int blockI = 0; blockI < m_hints.Length; ++blockI)
			{
				if (m_hints[blockI].isCombine)
				{
					if (!m_hints[blockI].numA.isFix
						&& checkBlocks[0][blockI]
						&& checkBlocks[1][blockI])
					{
						return true;
					}
				}
				else {
					if (!m_hints[blockI].numbers[0].isFix
						&& checkBlocks[0][blockI])
					{
						return true;
					}

					if (!m_hints[blockI].numbers[1].isFix
						&& checkBlocks[1][blockI])
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}

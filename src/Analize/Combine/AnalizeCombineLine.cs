/*
 * Analyses a pair of cell lines, A and B, against one set of hints that may span both lines.
 * ExecAnalizeHint first checks that the current cells allow at least one arrangement. It then
 * tries each undecided cell as paint and as a cross, and keeps in fixStateLines whichever state
 * alone still allows an arrangement. From that it sets analizeResult, marks hints as settled and,
 * when asked, rates the line's difficulty, which levelScore turns into points. The result must be
 * reset with ClearAnalize or ClearAnalizeResult before the line can be analysed again.
 */
using System;

namespace Analize.Combine
{
	/// <summary>
	/// 2列（A,B）を一行として解析する。ヒントの並びが成り立つかを AnalizeCombineLineSub で調べ、
	/// 未入力のマスは塗り・バツそれぞれを仮置きして、片方しか成り立たなければ確定とする。
	/// </summary>
	public class AnalizeCombineLine
	{
		private HintLine m_hints;
		private AnalizeStateLines m_lines;
		private AnalizeStateLines m_fixStateLines;
		private IntLines m_approvedIdLines;
		private eLineAnalizeResult m_analizeResult;
		private eLineLevel m_level;

		/// <summary>
		/// Both constructors build the hints and then size the cell lines, the settled states and
		/// the approved IDs to the line length. The second derives the hints from two paint lines
		/// and takes its length from the first of them.
		/// </summary>
		public AnalizeCombineLine(int lineLength, byte[][] hintLines, bool[] hintCombine, int maxNumberNum)
		{
			m_hints = new HintLine(hintLines, hintCombine, maxNumberNum);
			Init(lineLength);
		}

		public AnalizeCombineLine(bool[][] lines, int maxNumberNum)
		{
			m_hints = new HintLine(lines, maxNumberNum);
			Init(lines[0].Length);
		}

		private void Init(int lineLength)
		{
			m_lines = new AnalizeStateLines(lineLength, eAnalizeState.Non);
			m_fixStateLines = new AnalizeStateLines(lineLength, eAnalizeState.Non);
			m_approvedIdLines = new IntLines(lineLength, -1);
		}

		public HintLine hints
		{
			get { return m_hints; }
		}

		public AnalizeStateLines lines
		{
			get { return m_lines; }
		}

		public AnalizeStateLines fixStateLines
		{
			get { return m_fixStateLines; }
		}

		public eLineAnalizeResult analizeResult
		{
			get { return m_analizeResult; }
		}

		public bool isComplete
		{
			get { return m_analizeResult == eLineAnalizeResult.CompleteNuriable
				|| m_analizeResult == eLineAnalizeResult.CompleteFix; }
		}

		public bool isNuriable
		{
			get { return m_analizeResult == eLineAnalizeResult.Nuriable
				|| m_analizeResult == eLineAnalizeResult.CompleteNuriable; }
		}

		public eLineLevel level
		{
			get { return m_level; }
		}

		public int levelScore
		{
			// Points for the level times the hint count, with a minimum of 1. While level is Zero,
			// as after any result other than Nuriable, this is 0.
			get { return LineLevelScores.GetScore(m_level, (NumberCombine[])m_hints); }
		}

		public bool levelIsDifficult
		{
			get { return LineLevelScores.IsDifficult(m_level); }
		}

		public void ClearAnalize()
		{
			m_lines.Clear(eAnalizeState.Non);
			m_analizeResult = eLineAnalizeResult.NotAnalized;
		}

		public void ClearAnalizeResult()
		{
			m_analizeResult = eLineAnalizeResult.NotAnalized;
		}

		public void ExecAnalizeHint(bool isAnalizeLevel)
		{
			// Runs once per reset: any stored result, even InCorrect, makes it return at once.
			if (m_analizeResult != eLineAnalizeResult.NotAnalized)
				return;

			m_level = eLineLevel.Zero;
			m_fixStateLines.Clear(eAnalizeState.Non);
			m_approvedIdLines.Clear(-1);

			// When no arrangement exists at all, every hint is marked unsettled and nothing else
			// is computed.
			if (!IsApproved(m_lines))
			{
				m_hints.SetFixAll(false);
				m_analizeResult = eLineAnalizeResult.InCorrect;
				return;
			}

			int length = m_lines.LineLength;
			bool isComplete = true;
			bool isNuriable = false;
			for (int lineI = 0; lineI < 2; lineI++)
			{
				for (int i = 0; i < length; i++)
				{
					eAnalizeState state = m_lines[lineI][i];
					// Cells already painted, crossed or holed are copied as they are; only Non and
					// Unknown cells are tried.
					if (state != eAnalizeState.Non && state != eAnalizeState.Unknown)
					{
						m_fixStateLines[lineI][i] = state;
						continue;
					}
					bool canNuri = IsApproved(m_lines, lineI, i, eAnalizeState.Nuri);
					bool canBatu = IsApproved(m_lines, lineI, i, eAnalizeState.Batu);
					// A cell that only paint allows must still be painted, so the line is not
					// complete. A forced cross doesn't block completion, but it still counts as
					// something that can be placed. A cell that both states allow, or neither,
					// leaves the line incomplete.
					if (canNuri && !canBatu)
					{
						m_fixStateLines[lineI][i] = eAnalizeState.Nuri;
						// 塗りが確定しているのに、まだ塗られていない
						isComplete = false;
						isNuriable = true;
					}
					else if (canBatu && !canNuri)
					{
						m_fixStateLines[lineI][i] = eAnalizeState.Batu;
						isNuriable = true;
					}
					else
					{
						isComplete = false;
					}
				}
			}

			// With isCollectAllApproves set, the collector gathers the approved IDs.
			// ToApprovedIdLines then writes them into m_approvedIdLines, which CheckHintFix and
			// AnalizeLineLevel read.
			CollectApproves collect = new CollectApproves(m_hints, length);
			collect.isCollectAllApproves = true;
			AnalizeCombineLineSub.ApprovesSub(0, m_hints, m_lines, new Range(0, length), collect, CreateResultArray());
			collect.ToApprovedIdLines(m_approvedIdLines);

			if (isComplete)
			{
				m_hints.SetFixAll(true);
				// Reaching this point means only crosses are left to place. The result is
				// CompleteNuriable when at least one cross was forced, and CompleteFix when
				// nothing was.
				m_analizeResult = isNuriable ? eLineAnalizeResult.CompleteNuriable : eLineAnalizeResult.CompleteFix;
				return;
			}

			m_hints.CheckHintFix(m_lines, m_approvedIdLines);
			m_analizeResult = isNuriable ? eLineAnalizeResult.Nuriable : eLineAnalizeResult.DeadEnd;

			// The level is computed only when asked and only for a Nuriable line; otherwise it
			// stays Zero.
			if (isAnalizeLevel && m_analizeResult == eLineAnalizeResult.Nuriable)
			{
				m_level = new AnalizeLineLevel(m_hints, m_lines, m_approvedIdLines).GetLevel();
			}
		}

		private AnalizeCombineLineSub.ResultArray CreateResultArray()
		{
			return new AnalizeCombineLineSub.ResultArray(m_hints.analizeBlocks.Length, m_lines.LineLength);
		}

		private bool IsApproved(AnalizeStateLines lines)
		{
			CollectApproves collect = new CollectApproves(m_hints, lines.LineLength);
			return AnalizeCombineLineSub.ApprovesSub(0, m_hints, lines, new Range(0, lines.LineLength), collect, CreateResultArray())
				== AnalizeCombineLineSub.eApprovesSubRet.Approved;
		}

		/// <summary>
		/// 1マスだけ state を仮置きして成り立つか。
		/// </summary>
		private bool IsApproved(AnalizeStateLines lines, int lineI, int pos, eAnalizeState state)
		{
			// Sets one trial cell in a new AnalizeStateLines built from lines.ToArrays() and runs
			// the whole-line check on it. Each undecided cell therefore costs two full checks.
			AnalizeStateLines test = new AnalizeStateLines(lines.ToArrays());
			test[lineI][pos] = state;
			return IsApproved(test);
		}
	}
}

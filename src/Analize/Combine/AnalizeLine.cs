/*
 * Gives one interface to a line's analysis, backed by either a two-row combined analyzer or a
 * single-row analyzer chosen at construction. Every property and method forwards to whichever one
 * was built.
 */
using System;

namespace Analize.Combine
{
	public class AnalizeLine
	{
		private Analize.Single.AnalizeLine m_single;
		private AnalizeCombineLine m_combine;

		/// <summary>
		/// A single line uses only hintLines[0]; hintCombine goes only to the combined analyzer.
		/// </summary>
		public AnalizeLine(int lineLength, bool isCombine, byte[][] hintLines, bool[] hintCombine, int maxNumberNum)
		{
			if (isCombine)
			{
				m_combine = new AnalizeCombineLine(lineLength, hintLines, hintCombine, maxNumberNum);
			}
			else
			{
				m_single = new Analize.Single.AnalizeLine(lineLength, hintLines[0], maxNumberNum, new AnalizeMode());
			}
		}

		public AnalizeLine(bool[][] lines, bool isCombine, int maxNumberNum)
		{
			if (isCombine)
			{
				m_combine = new AnalizeCombineLine(lines, maxNumberNum);
			}
			else
			{
				m_single = new Analize.Single.AnalizeLine(lines[0], maxNumberNum, new AnalizeMode());
			}
		}

		/// <summary>
		/// Derived from which analyzer was built, so it matches the constructor's isCombine
		/// argument.
		/// </summary>
		public bool isCombine { get { return m_single == null; } }
		public Analize.Single.AnalizeLine single { get { return m_single; } }
		public AnalizeCombineLine combine { get { return m_combine; } }

		public bool isComplete
		{
			get { return isCombine ? combine.isComplete : single.isComplete; }
		}

		public bool isNuriable
		{
			get { return isCombine ? combine.isNuriable : single.isNuriable; }
		}

		public eAnalizeState[][] lines
		{
			// The single line is wrapped in a one-element array so callers handle both kinds
			// alike.
			get { return isCombine ? combine.lines.ToArrays() : new eAnalizeState[][] { single.line }; }
		}

		public bool isHintCorrect
		{
			get { return isCombine ? combine.hints.isCorrect : single.hints.isCorrect; }
		}

		public eLineAnalizeResult analizeResult
		{
			get { return isCombine ? combine.analizeResult : single.analizeResult; }
		}

		public eAnalizeState[][] fixStateLines
		{
			get { return isCombine ? combine.fixStateLines.ToArrays() : new eAnalizeState[][] { single.fixState }; }
		}

		public eLineLevel level
		{
			get { return isCombine ? combine.level : single.level; }
		}

		public int levelScore
		{
			get { return isCombine ? combine.levelScore : single.levelScore; }
		}

		public bool levelIsDifficult
		{
			get { return isCombine ? combine.levelIsDifficult : single.levelIsDifficult; }
		}

		public void ClearAnalize()
		{
			if (isCombine) combine.ClearAnalize();
			else single.ClearAnalize();
		}

		public void ClearAnalizeResult()
		{
			if (isCombine) combine.ClearAnalizeResult();
			else single.ClearAnalizeResult();
		}

		/// <summary>
		/// Advances a row counter by the number of rows this line covers: 2 for combined, 1 for
		/// single.
		/// </summary>
		public void Inc(ref int value)
		{
			value += isCombine ? 2 : 1;
		}


		/// <summary>
		/// isAnalizeLevel reaches only the combined analyzer.
		/// </summary>
		public void ExecAnalizeHint(bool isAnalizeLevel)
		{
			if (isCombine) combine.ExecAnalizeHint(isAnalizeLevel);
			else single.ExecAnalizeHint();
		}
	}
}

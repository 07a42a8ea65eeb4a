/*
 * Models one hint over two lines. A combined hint is a single run across both lines: numA holds it
 * and numB is assigned the same Number. A split hint keeps one number per line. Sum gives the
 * cells the hint paints: split (2, -1) gives 2, split (2, 1) gives 3, and combined 4 gives 4.
 */
using Analize.Single;

namespace Analize.Combine
{
	/// <summary>
	/// 2列（A,B）のヒント一つ。結合ヒントは両列にまたがる一つの塗りの数（numA。numB は同じ数字）、
	/// そうでなければ列ごとの数字（-1 はその列に数字が無い）。
	/// </summary>
	public class NumberCombine
	{
		private Number m_numA;
		private Number m_numB;
		private bool m_isCombine;

		public NumberCombine(int num)
		{
			m_numA = new Number(num);
			m_numB = m_numA;
			m_isCombine = true;
		}

		public NumberCombine(int numA, int numB)
		{
			m_numA = new Number(numA);
			m_numB = new Number(numB);
			m_isCombine = false;
		}

		public bool isCombine
		{
			get { return m_isCombine; }
		}

		public Number numA
		{
			get { return m_numA; }
		}

		public Number numB
		{
			get { return m_numB; }
		}

		public Number[] numbers
		{
			// Returns a new two-element array on each call.
			get { return new Number[] { m_numA, m_numB }; }
		}

		/// <summary>
		/// 両列の塗りの数の合計（数字の無い列は0）。
		/// </summary>
		public int Sum
		{
			get
			{
				if (m_isCombine)
					return m_numA.num;
				return System.Math.Max(m_numA.num, 0) + System.Math.Max(m_numB.num, 0);
			}
		}
	}
}

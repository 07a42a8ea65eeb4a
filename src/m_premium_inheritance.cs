using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inheritance entry whose constructor creates an empty skill list.
/// </summary>
public class m_premium_inheritance
{
	/// <summary>
	/// ID
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public int Id { get; set; }

	/// <summary>
	/// セット
	/// </summary>
	///  <remarks>
	/// 
	///  </remarks>
	///  <example>
	/// 
	///  </example>
	public List<skill_set> SkillSet { get; set; }
    public m_premium_inheritance()
    {
        SkillSet = new List<skill_set>();
    }

	public struct skill_set
	{
		/// <summary>
		/// スキルID
		/// </summary>
		///  <remarks>
		/// 
		///  </remarks>
		///  <example>
		/// 
		///  </example>
		public int SkillID { get; set; }

		/// <summary>
		/// 確率
		/// </summary>
		///  <remarks>
		/// 
		///  </remarks>
		///  <example>
		/// 
		///  </example>
		public decimal Rate { get; set; }

		/// <summary>
		/// Rate buckets: above 0.7 gives level 0, above 0.3 gives 1, anything else gives 2. The
		/// thresholds are built from float literals, so they are not exactly 0.7 and 0.3 as
		/// decimals, and a Rate of exactly 0.7m may fall on either side.
		/// </summary>
		public int getRateLevel()
        {
            if( Rate > new decimal( 0.7f ) ){
                return 0;
            }
            else if( Rate > new decimal( 0.3f ) ){
                return 1;
            }

            return 2;
        }

        /// <summary>
        /// Uses the same thresholds as getRateLevel, returning 高 for 0, 中 for 1 and 低 for 2; the
        /// two methods must be changed together.
        /// </summary>
        public string getRateString()
        {
            if (Rate > new decimal(0.7f))
            {
                return "高";
            }
            else if (Rate > new decimal(0.3f))
            {
                return "中";
            }

            return "低";
        }
	};
}

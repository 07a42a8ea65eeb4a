/*
 * Builds puzzle play state from a resource record, passing its fill flag and hints to the analyser
 * and keeping its title.
 */
using Analize;

namespace PrsEditor
{
	public class Prs_Play : AnalizePrs_Play
	{
		public PrsSize prsSize { get { return PrsSize.FromSize(m_QSize); } }
		public string title{get{return m_title;} set{m_title=value;}}
		private string m_title;
		public Prs_Play(PrsRes.PrsResData res,bool ignoreBatu=true)
			: base(res.isNuri,res.hintH,res.hintV,new AnalizeMode(true,ignoreBatu,false))
		{
			m_title = res.title;
		}
	}
}

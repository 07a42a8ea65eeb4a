/*
 * Provides three shared puzzle grid sizes, 5x5, 10x10 and 15x15; the size and string factories
 * return one of them, or null for anything else. It also gives editor screen geometry for a grid
 * of 25-pixel cells whose top-left corner is at (260,160). The pixel helpers turn a mouse position
 * into a cell index, or into a hint row or column in the margins left of and above the grid.
 */
using Analize;

namespace PrsEditor
{
	public class PrsSize : QuizSize
	{
		public string str { get { return m_string; } }

		public static PrsSize FromSize(System.Drawing.Size size)
		{
			return FromSize(size.Width,size.Height);
		}

		public static PrsSize FromSize(QuizSize QSize)
		{
			return FromSize(QSize.Width,QSize.Height);
		}

		public static PrsSize FromSize(int width,int height)
		{
			if(width == 5 && height == 5) return s_size5x5;
			if(width == 10 && height == 10) return s_size10x10;
			if(width == 15 && height == 15) return s_size15x15;
			return null;
		}

		public static PrsSize FromString(string str)
		{
			switch(str)
			{
			case "5x5" :
				return s_size5x5;
			case "10x10" :
				return s_size10x10;
			case "15x15" :
				return s_size15x15;
			default :
				return null;
			}
		}
		
		private string m_string;
		public PrsSize(string str,int sizeX,int sizeY,int maxNumberNumH,int maxNumberNumV)
			: base(sizeX,sizeY,maxNumberNumH,maxNumberNumV)
		{
			m_string = str;
		}
		/// <summary>
		/// The last two arguments go to the QuizSize constructor; only 15x15 passes 6 instead of
		/// 1024.
		/// </summary>
		private static PrsSize s_size5x5 = new PrsSize("5x5",5,5,1024,1024);
		private static PrsSize s_size10x10 = new PrsSize("10x10",10,10,1024,1024);
		private static PrsSize s_size15x15 = new PrsSize("15x15",15,15,6,6);

		public System.Drawing.Point allAreaBeginPos { get { return new System.Drawing.Point(250,150); } }
		/// <summary>
		/// For 10x10 the cell area ends at (510,410), so this returns (519,419) and allAreaSize
		/// gives (550,450).
		/// </summary>
		public System.Drawing.Point allAreaEndPos { get { System.Drawing.Point ep=hexAreaEndPos; return new System.Drawing.Point(ep.X+10-1,ep.Y+10-1); } }
		public System.Drawing.Size  allAreaSize  { get { System.Drawing.Point ep=hexAreaEndPos; return new System.Drawing.Size(ep.X+40,ep.Y+40); } }

		public System.Drawing.Point hexAreaBeginPos { get { return new System.Drawing.Point(260,160); } }
		public System.Drawing.Point hexAreaEndPos { get { System.Drawing.Point bp=hexAreaBeginPos; return new System.Drawing.Point(bp.X+25*Width,bp.Y+25*Height); } }
		public System.Drawing.Size  hexAreaSize  { get { System.Drawing.Point ep=hexAreaEndPos; return new System.Drawing.Size(ep.X-hexAreaBeginPos.X,ep.Y-hexAreaBeginPos.Y); } }

		public System.Drawing.Point WorldPixelPosToHexIndex(int pixelPosX,int pixelPosY)
		{
			// Example: (285,160) gives cell (1,0); any point outside the grid gives (-1,-1) for
			// both axes.
			if(pixelPosX<hexAreaBeginPos.X || hexAreaEndPos.X<=pixelPosX || pixelPosY<hexAreaBeginPos.Y || hexAreaEndPos.Y<=pixelPosY) return new System.Drawing.Point(-1,-1);
			return new System.Drawing.Point((pixelPosX-hexAreaBeginPos.X)/25,(pixelPosY-hexAreaBeginPos.Y)/25);
		}
		/// <summary>
		/// Unlike the method above, each axis goes to -1 on its own, so a point beside the grid
		/// still reports its row.
		/// </summary>
		public System.Drawing.Point WorldPixelPosToHexIndexEx(int pixelPosX,int pixelPosY)
		{
			int h_editMapH = 0;
			int h_editMapV = 0;
			if(pixelPosX<hexAreaBeginPos.X || hexAreaEndPos.X<=pixelPosX) h_editMapH=-1;
			if(pixelPosY<hexAreaBeginPos.Y || hexAreaEndPos.Y<=pixelPosY) h_editMapV=-1;
			if(h_editMapH==0) h_editMapH = (pixelPosX-hexAreaBeginPos.X)/25;
			if(h_editMapV==0) h_editMapV = (pixelPosY-hexAreaBeginPos.Y)/25;
			return new System.Drawing.Point(h_editMapH,h_editMapV);
		}
		/// <summary>
		/// A point left of the grid gives a row and one above gives a column, with the other axis
		/// at -1; (100,210) gives (-1,2).
		/// </summary>
		public System.Drawing.Point WorldPixelPosToHintHexIndex(int pixelPosX,int pixelPosY)
		{
			int h_editMapH = -1;
			int h_editMapV = -1;
			if(0<=pixelPosX && pixelPosX<hexAreaBeginPos.X && hexAreaBeginPos.Y<=pixelPosY && pixelPosY<hexAreaEndPos.Y)
				h_editMapV = (pixelPosY-hexAreaBeginPos.Y)/25;
			if(0<=pixelPosY && pixelPosY<hexAreaBeginPos.Y && hexAreaBeginPos.X<=pixelPosX && pixelPosX<hexAreaEndPos.X)
				h_editMapH = (pixelPosX-hexAreaBeginPos.X)/25;
			return new System.Drawing.Point(h_editMapH,h_editMapV);
		}
	}
}

namespace IdxResCS
{
	/// <summary>
	/// チュートリアルの1行（IdxRes/IdxRes_QuestTutorialSSII、IdxRes_MenuTutorialNN、IdxRes_InfoMenuTutorialNN）。
	/// command は TutorialController.eCommand。
	/// </summary>
	public class QuestTutorialData
	{
		public int command = 0;
		public int posX = 0;
		public int posY = 0;
		public int value1 = 0;
		public int value2 = 0;
		public string param0;
		public int wait = 0;
		public int ofsY;
	}
}

/*
 * A data class without methods: eID names twelve entries numbered 0 to 11, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY02143
    {
        public enum eID : int
        {
              /// <summary>
              /// Values run from QTutoDataY000 at 0 to QTutoDataY011 at 11, so Max is 12.
              /// </summary>
              QTutoDataY000
            , QTutoDataY001
            , QTutoDataY002
            , QTutoDataY003
            , QTutoDataY004
            , QTutoDataY005
            , QTutoDataY006
            , QTutoDataY007
            , QTutoDataY008
            , QTutoDataY009
            , QTutoDataY010
            , QTutoDataY011
            , Max
        }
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

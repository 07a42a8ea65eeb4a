/*
 * A data class without methods: eID names fifteen entries numbered 0 to 14, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY02131
    {
        public enum eID : int
        {
              /// <summary>
              /// Values run from QTutoDataY000 at 0 to QTutoDataY014 at 14, so Max is 15, one past
              /// the last valid value.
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
            , QTutoDataY012
            , QTutoDataY013
            , QTutoDataY014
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

/*
 * A data class without methods: eID names sixteen entries numbered 0 to 15, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY02121
    {
        public enum eID : int
        {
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
            , QTutoDataY011
            , QTutoDataY012
            , QTutoDataY013
            , QTutoDataY014
            , QTutoDataY015
            , QTutoDataY016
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

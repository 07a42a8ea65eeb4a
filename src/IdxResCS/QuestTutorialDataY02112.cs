/*
 * A data class without methods: eID names thirteen entries numbered 0 to 12, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY02112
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
            , QTutoDataY008
            , QTutoDataY009
            , QTutoDataY010
            , QTutoDataY011
            , QTutoDataY012
            , QTutoDataY013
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

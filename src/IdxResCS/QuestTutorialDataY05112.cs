/*
 * A data class without methods: eID names nineteen entries numbered 0 to 18, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY05112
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
            , QTutoDataY009
            , QTutoDataY012
            , QTutoDataY013
            , QTutoDataY014
            , QTutoDataY015
            , QTutoDataY016
            , QTutoDataY017
            , QTutoDataY018
            , QTutoDataY019
            , QTutoDataY020
            , QTutoDataY021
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

/*
 * A data class without methods: eID names twenty entries numbered 0 to 19, and the eight public
 * fields carry one entry's values, set directly by whoever creates an instance.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY05111
    {
        public enum eID : int
        {
              /// <summary>
              /// Values run from QTutoDataY000 at 0 to QTutoDataY019 at 19, so Max is 20.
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
            , QTutoDataY015
            , QTutoDataY016
            , QTutoDataY017
            , QTutoDataY018
            , QTutoDataY019
            , Max
        }
        public int command = 0;
        public int posX = 0;
        public int posY = 0;
        public int value1 = 0;
        public int value2 = 0;
        /// <summary>
        /// param0 has no initializer, so it is null until assigned.
        /// </summary>
        public string param0;
        public int wait = 0;
        public int ofsY;
    }
}

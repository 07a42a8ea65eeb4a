/*
 * A data class without methods: eID names thirty-two entries numbered 0 to 31, and the eight
 * public fields carry one entry's values, which callers assign directly.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY05121
    {
        public enum eID : int
        {
              /// <summary>
              /// The values are implicit, so each one equals its position. QTutoDataY031 is 31 and
              /// Max is 32, an exclusive bound for loops or array sizes.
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
            , QTutoDataY020
            , QTutoDataY021
            , QTutoDataY022
            , QTutoDataY023
            , QTutoDataY024
            , QTutoDataY025
            , QTutoDataY026
            , QTutoDataY027
            , QTutoDataY028
            , QTutoDataY029
            , QTutoDataY030
            , QTutoDataY031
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
        /// <summary>
        /// ofsY has no initializer but still starts at 0, because C# zeroes int fields.
        /// </summary>
        public int ofsY;
    }
}

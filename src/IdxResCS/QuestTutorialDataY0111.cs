/*
 * A plain data class with no methods. eID names twenty-three entries, and the eight public fields
 * hold one entry's values, which whoever creates an instance fills in.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY0111
    {
        public enum eID : int
        {
              /// <summary>
              /// Numbering starts at 0, so QTutoDataY011122 is 22 and Max is 23, one past the last
              /// valid value.
              /// </summary>
              QTutoDataY011100
            , QTutoDataY011101
            , QTutoDataY011102
            , QTutoDataY011103
            , QTutoDataY011104
            , QTutoDataY011105
            , QTutoDataY011106
            , QTutoDataY011107
            , QTutoDataY011108
            , QTutoDataY011109
            , QTutoDataY011110
            , QTutoDataY011111
            , QTutoDataY011112
            , QTutoDataY011113
            , QTutoDataY011114
            , QTutoDataY011115
            , QTutoDataY011116
            , QTutoDataY011117
            , QTutoDataY011118
            , QTutoDataY011119
            , QTutoDataY011120
            , QTutoDataY011121
            , QTutoDataY011122
            , Max
        }
        public int command = 0;
        public int posX = 0;
        public int posY = 0;
        public int value1 = 0;
        public int value2 = 0;
        /// <summary>
        /// param0 has no initializer, so it stays null until it is assigned.
        /// </summary>
        public string param0;
        public int wait = 0;
        public int ofsY;
    }
}

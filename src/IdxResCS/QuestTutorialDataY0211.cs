/*
 * A data class without methods: eID names fourteen entries numbered 0 to 13, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY0211
    {
        public enum eID : int
        {
              /// <summary>
              /// The last two digits of each name equal its value, so QTutoDataY021113 is 13 and
              /// Max is 14.
              /// </summary>
              QTutoDataY021100
            , QTutoDataY021101
            , QTutoDataY021102
            , QTutoDataY021103
            , QTutoDataY021104
            , QTutoDataY021105
            , QTutoDataY021106
            , QTutoDataY021107
            , QTutoDataY021108
            , QTutoDataY021109
            , QTutoDataY021110
            , QTutoDataY021111
            , QTutoDataY021112
            , QTutoDataY021113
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

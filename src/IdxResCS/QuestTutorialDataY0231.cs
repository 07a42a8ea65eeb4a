/*
 * A data class without methods: eID names fourteen entries numbered 0 to 13, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY0231
    {
        public enum eID : int
        {
              /// <summary>
              /// The last two digits of each name equal its value, so QTutoDataY023113 is 13 and
              /// Max is 14, one past the last valid value.
              /// </summary>
              QTutoDataY023100
            , QTutoDataY023101
            , QTutoDataY023102
            , QTutoDataY023103
            , QTutoDataY023104
            , QTutoDataY023105
            , QTutoDataY023106
            , QTutoDataY023107
            , QTutoDataY023108
            , QTutoDataY023109
            , QTutoDataY023110
            , QTutoDataY023111
            , QTutoDataY023112
            , QTutoDataY023113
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

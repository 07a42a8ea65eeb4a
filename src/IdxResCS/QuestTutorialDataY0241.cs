/*
 * A data class without methods: eID names fourteen entries numbered 0 to 13, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY0241
    {
        public enum eID : int
        {
              /// <summary>
              /// The last two digits of each name equal its value, so QTutoDataY024113 is 13 and
              /// Max is 14, one past the last valid value.
              /// </summary>
              QTutoDataY024100
            , QTutoDataY024101
            , QTutoDataY024102
            , QTutoDataY024103
            , QTutoDataY024104
            , QTutoDataY024105
            , QTutoDataY024106
            , QTutoDataY024107
            , QTutoDataY024108
            , QTutoDataY024109
            , QTutoDataY024110
            , QTutoDataY024111
            , QTutoDataY024112
            , QTutoDataY024113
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

/*
 * A data class without methods: eID names fourteen entries numbered 0 to 13, and the eight public
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialDataY0221
    {
        public enum eID : int
        {
              /// <summary>
              /// The last two digits of each name equal its value, so QTutoDataY022113 is 13 and
              /// Max is 14, one past the last valid value.
              /// </summary>
              QTutoDataY022100
            , QTutoDataY022101
            , QTutoDataY022102
            , QTutoDataY022103
            , QTutoDataY022104
            , QTutoDataY022105
            , QTutoDataY022106
            , QTutoDataY022107
            , QTutoDataY022108
            , QTutoDataY022109
            , QTutoDataY022110
            , QTutoDataY022111
            , QTutoDataY022112
            , QTutoDataY022113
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

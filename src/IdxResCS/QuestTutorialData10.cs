/*
 * Holds one entry's values in eight public fields, while eID names twelve entries numbered 0 to
 * 11.
 */
namespace IdxResCS
{
    public class QuestTutorialData10
    {
        public enum eID : int
        {
              /// <summary>
              /// Each value is one more than the one before, starting at 0, so Max is 12: the entry
              /// count and an exclusive upper bound.
              /// </summary>
              QTutoData00
            , QTutoData01
            , QTutoData02
            , QTutoData03
            , QTutoData04
            , QTutoData05
            , QTutoData06
            , QTutoData07
            , QTutoData08
            , QTutoData09
            , QTutoData10
            , QTutoData11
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

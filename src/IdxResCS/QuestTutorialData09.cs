/*
 * Holds one entry's values in eight public fields, while eID names eight entries numbered 0 to 7.
 */
namespace IdxResCS
{
    public class QuestTutorialData09
    {
        public enum eID : int
        {
              /// <summary>
              /// The values are implicit and start at 0, so Max equals 8, which is the entry count.
              /// </summary>
              QTutoData00
            , QTutoData01
            , QTutoData02
            , QTutoData03
            , QTutoData04
            , QTutoData05
            , QTutoData06
            , QTutoData07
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

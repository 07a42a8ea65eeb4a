/*
 * A data class without methods: eID names eighteen entries numbered 0 to 17, and six public int
 * fields carry one entry's values.
 */
namespace IdxResCS
{
    public class QuestTutorialList
    {
        public enum eID : int
        {
              /// <summary>
              /// The values are implicit, so each one equals its position. QuestTutorial17 is 17
              /// and Max is 18, one past the last valid value.
              /// </summary>
              QuestTutorial00
            , QuestTutorial01
            , QuestTutorial02
            , QuestTutorial03
            , QuestTutorial04
            , QuestTutorial05
            , QuestTutorial06
            , QuestTutorial07
            , QuestTutorial08
            , QuestTutorial09
            , QuestTutorial10
            , QuestTutorial11
            , QuestTutorial12
            , QuestTutorial13
            , QuestTutorial14
            , QuestTutorial15
            , QuestTutorial16
            , QuestTutorial17
            , Max
        }
        /// <summary>
        /// All six fields are ints that start at 0. There is no string field, so none of them can
        /// be null.
        /// </summary>
        public int groupId = 0;
        public int questLv = 0;
        public int battleId = 0;
        public int tutoScn = 0;
        public int tutoId = 0;
        public int menuId = 0;
    }
}

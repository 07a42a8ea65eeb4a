/*
 * Handles the multiplayer body menu and starts matching for a quest. MatchingStart takes a
 * MatchingDataSet, sets up the main menu header for that quest and masks footer input. It then
 * hides menuRoot, loads the Multi_Matching prefab and hands it the API access object and the data
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MultiPlayMenu {
    public class MatchingDataSet {
        public int quest_id;
        /// <summary>
        /// Defaults to two players when the creator does not set it.
        /// </summary>
        public int player_max = 2;
    }

    public class Menu_Multi : BodyMenuBase {

        private static GameObject gobjMyself;
        public Menu_Root menuRoot;
        public API_Access apiAcs;
        public static Dictionary<string, int> dicHate;

        public static GameObject GobjMyself {
            get {
                return Menu_Multi.gobjMyself;
            }
        }

        public override GameObject Initialize() {
            return base.gameObject;
        }

        void Awake() {
            Menu_Multi.gobjMyself = base.gameObject;
            Utility.Log("Menu_Multi Awake");
        }

        void Start() {
            Utility.Log("Menu_Multi Start");
        }

        void Update() {

        }

        /// <summary>
        /// data must be a MatchingDataSet, or the cast throws. loadPrefab runs before the two
        /// getPrefab calls so that the matching component exists when it receives apiAcs and the
        /// data set.
        /// </summary>
        private void MatchingStart(object data) {
            MatchingDataSet set = (MatchingDataSet)data;
            MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
            MainMenuScript.setUI(MenuCommon.UI.Categorie, MenuCommon.UI2.None);
            MainMenuScript.setSubCategoryName(MasterData.QuestSData[set.quest_id].QTitle, false);
            MainMenuScript.dispFooterInputMask();
            this.menuRoot.setActive(null, false);
            Utility.Log("Menu_Multi Matching Start");
            menuRoot.loadPrefab("Multi_Matching");
            menuRoot.getPrefab("Multi_Matching").GetComponent<Menu_MultiMatching>().apiAccess = this.apiAcs;
            menuRoot.getPrefab("Multi_Matching").GetComponent<Menu_MultiMatching>().mDatSet = set;
        }
    }
}

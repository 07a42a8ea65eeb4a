/*
 * Plain holder for one player's party in multiplayer: identity, leader index, ready flag and
 * memoria sets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MultiPlayMenu {
    public class PartyData {
        public int playerID;
        public string userID;
        public string userName;
        public int leaderIndex;
        public bool isStartOK;
        public List<MenuCommon.MemoriaSet> memoriaSet;
    }
}

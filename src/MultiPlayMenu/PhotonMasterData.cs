/*
 * Plain record for one Photon server entry: number, address, room and player limits, and two
 * status flags.
 */
using UnityEngine;

namespace MultiPlayMenu
{
    public class PhotonMasterData {
        public int no;
        public string url;
        public int roomLimit;
        public int playerLimit;
        public bool isAlive;
        public bool check;
    }
}

/*
 * Plain record of a room member's user ID and a presence flag.
 */
namespace MultiPlayMenu {
    public class RoomMember {
        public string userID;
        public bool isExistence;
    }
}

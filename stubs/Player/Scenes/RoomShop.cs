// Stand-in for the Unity player and the room_shop scene: the wardrobe's room with the character, loaded additively by the Shop.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class RoomShopScene
    {
        public static void Build()
        {
            GameObject room = Obj(null, "RoomShop");
            Obj(room, "Character", typeof(Animator), typeof(WardrobeCharacter));
        }
    }
}

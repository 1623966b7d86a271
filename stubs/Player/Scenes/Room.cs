// Stand-in for the Unity player and the room scene: the emotions room with the character, loaded additively by the Shop.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class RoomScene
    {
        public static void Build()
        {
            GameObject room = Obj(null, "RoomEmotions");
            Obj(room, "Character", typeof(Animator), typeof(WardrobeCharacter)).GetComponent<WardrobeCharacter>().AnimationControllerName = RoomShopScene.Controller;
        }
    }
}

// Stand-in for the Unity player and the room_shop scene: the wardrobe's room with the character and the avatar camera,
// loaded additively by the Shop.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static class RoomShopScene
    {
        // The controller asset the wardrobe characters animate with (emotions, the gear's required poses).
        public const string Controller = "Animators/Wardrobe";

        public static void Build()
        {
            GameObject room = Obj(null, "RoomShop");
            Obj(room, "Character", typeof(Animator), typeof(WardrobeCharacter)).GetComponent<WardrobeCharacter>().AnimationControllerName = Controller;
            // The picture of the character taken when the wardrobe closes.
            Obj(room, "AvatarCreator", typeof(AvatarCreator));
        }
    }
}

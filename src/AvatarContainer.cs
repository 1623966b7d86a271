/*
 * Holds an avatar and two animator controllers, one of them for the wardrobe room, all set in the
 * Inspector.
 */
using UnityEngine;

/// <summary>
/// Avatar container.
/// </summary>
public class AvatarContainer : MonoBehaviour
{
  public  Avatar Avatar;

  public  RuntimeAnimatorController Controller;

  public  RuntimeAnimatorController WardrobeRoomController;
}

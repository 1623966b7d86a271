using UnityEngine;

/// <summary>
/// Marks a character item object with the id of the gear it was made from (WardrobeCharacter.ItemCompare).
/// </summary>
public class ItemIdContainer : MonoBehaviour
{
    public int Id;
}

/*
 * Reads an emotion shop item from XML on top of the MShopItem base, buys it by sending a Buy
 * message that names only this emotion's id, and loads its large icon.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using Net.Protocol;

public class MEmotion : MShopItem
{
    public string ChatMessage;
    public int Cooldown;
    public string Animation;
    public int PriorityLoad;
    public int PriorityPlay;
    public bool Targeted;
    public string Requirements;

    internal MEmotion(XmlElement root) : base(root)
    {
        // These assignments run after base(root), so they are the values the object keeps.
        Id = root.Id();
        Group = root.Child("EmotionGroup");
        Level = root.ChildInt("Level");
        // Turns the literal text "&#34;" left in the Name value into a double quote.
        Name = root.Child("Name").Replace("&#34;", "\"");
        Available = root.ChildBool("Available");
        // Any value other than "m", including a missing Gender child, gives Female.
        Gender = root.Child("Gender") == "m" ? MGenderType.Male : MGenderType.Female;
        ChatMessage = root.Child("Chat_message");
        Cooldown = root.ChildInt("Cooldown");
        Animation = root.Child("Animation");
        PriorityLoad = root.ChildInt("Priority_load");
        PriorityPlay = root.ChildInt("Priority_play");
        Targeted = root.ChildBool("Targeted");
        Requirements = root.Child("Requirements");
    }

    protected override void DoBuy()
    {
        Debug.Log("Emotion " + Id);
        // The item list stays empty so the request carries just this one emotion, paid in gold.
        Client.Send(new Buy()
        {
            ItemList = new List<Item>(),
            Emotions = new List<int> { Id },
            Currency = GameCurrency.Gold
        });
    }

    public override Sprite Sprite()
    {
        return Resources.Load("Icons_emotions_large/" + Icon, typeof(Sprite)) as Sprite;
    }
}

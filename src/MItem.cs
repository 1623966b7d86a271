/*
 * Defines the shop item base and the gear item parsed from game data XML. The MShopItem
 * constructor sets price and currency first, then the MGear constructor fills identity, slots,
 * palette and channels from child elements. Buy charges the player through Client.SubtractMoney,
 * marks the item bought and calls the subclass DoBuy, which for gear sends a Buy message holding
 * its Item.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Net.Protocol;
using System.Linq;

public abstract class MShopItem
{
    public int Id;
    public string Name;
    public string Icon;
    public int Level;

    public int Price;
    public GameCurrency Currency;

    internal bool Bought;
	public bool Available;
    internal bool isStartItem;
    
	public string Group;
    public MGenderType Gender;

    public abstract Sprite Sprite();

    protected abstract void DoBuy();

    internal MShopItem(XmlElement root)
    {
        // Currency precedence: chips first, then a nonzero gold price replaces it, then a nonzero
        // rfp price replaces that. Chips 500 with gold 10 gives Price 10 in gold.
        Price = XMLHelper.ChildInt(root, "chips", "Value");
        Currency = GameCurrency.Chip;

        var gold = XMLHelper.ChildInt(root, "gold", "Value");
        if (gold != 0)
        {
            Price = gold;
            Currency = GameCurrency.Gold;
        }

        var rfp = XMLHelper.ChildInt(root, "rfp", "Value");
        if (rfp != 0)
        {
            Price = rfp;
            Currency = GameCurrency.Rfp;
        }

        Icon = XMLHelper.Child(root, "Icon", "Value");

        isStartItem = XMLHelper.ChildBool(root, "start_item", "Value");
    }

    public bool Buy()
    {
        // An item already bought is refused without a charge; Bought is set before DoBuy runs.
        if (Bought || !Client.SubtractMoney(Currency, Price, Level))
            return false;

        Bought = true;
        DoBuy();

        return true;
    }
}

public class MGear : MShopItem
{
    public List<string> Slots = new List<string>();
    public List<string> TattooSlots1 = new List<string>();
    public List<string> TattooSlots2 = new List<string>();
    public bool Removeable;
    public string AssetBundle;
    public List<int> Palette;
    public List<sbyte> Channels = new List<sbyte>();
    public string HatType;
    public string Tors;
    public string Legs;

    public string ProcessingData;
    public string RequireAnimation;
    public List<string> SlotsAnim1 = new List<string>();

    internal Item Item;
    internal bool IsWear;

    internal MGear(XmlElement root) : base(root)
    {
        Id = XMLHelper.RefId(root);
        Group = XMLHelper.Child(root, "ItemGroup", "Value");
        Level = XMLHelper.Int(root, "Level");
        // Turns the escaped entities for a double quote and a less-than sign back into characters.
        Name = root.GetAttribute("Name").Replace("&#34;", "\"").Replace("&#60;", "<");
        Available = XMLHelper.Bool(root, "Available");
        Gender = XMLHelper.Child(root, "Gnd", "Value") == "m" ? MGenderType.Male : MGenderType.Female;

        // Slot lists are stored as semicolon-separated text.
        XMLHelper.Child(root, "Slots", element => { Slots.AddRange(XMLHelper.Value(element).Split(';')); });

        XMLHelper.Child(root, "slots_tattoo_1",
            element => { TattooSlots1.AddRange(XMLHelper.Value(element).Split(';')); });

        XMLHelper.Child(root, "slots_tattoo_2",
            element => { TattooSlots2.AddRange(XMLHelper.Value(element).Split(';')); });

        AssetBundle = XMLHelper.Child(root, "AssetBundle", "Value");
        Removeable = XMLHelper.Bool(root, "Removeable");
        XMLHelper.Child(root, "Palette", element => { ParsePalette(XMLHelper.Value(element)); });

        XMLHelper.Child(root, "Channels", element =>
        {
            // An empty Channels value adds nothing; otherwise each part is converted to a signed
            // byte.
            if (!string.IsNullOrEmpty(XMLHelper.Value(element)))
                Channels.AddRange(XMLHelper.Value(element).Split(';').Select(s => Convert.ToSByte(s)));
        });

        HatType = XMLHelper.Child(root, "Hat_type", "Value");
        Tors = XMLHelper.Child(root, "Tors", "Value");
        Legs = XMLHelper.Child(root, "Legs", "Value");

        ProcessingData = XMLHelper.Child(root, "ProcessingData", "Value");
        RequireAnimation = XMLHelper.Child(root, "RequireAnimation", "Value");
        XMLHelper.Child(root, "slots_anim_1",
               element => { SlotsAnim1.AddRange(XMLHelper.Value(element).Split(';')); });

        // The Item sent on purchase starts with five zero channels, not the parsed Channels.
        Item = new Item() { Id = Id, Channels = new List<sbyte> { 0, 0, 0, 0, 0 } };
    }

    /// <summary>
    /// Expands entries that are single ids or inclusive ranges, so 1;4-6 gives 1, 4, 5, 6. An empty
    /// string leaves Palette null.
    /// </summary>
    internal void ParsePalette(string palette)
    {
        if (string.IsNullOrEmpty(palette))
            return;

        Palette = new List<int>();
        var parts = palette.Split(';');
        foreach (string part in parts)
        {
            var range = part.Split('-');
            if (range.Length == 1)
                Palette.Add(int.Parse(range[0]));
            else
                for (int k = int.Parse(range[0]); k <= int.Parse(range[1]); k++)
                    Palette.Add(k);
        }
    }

    public override Sprite Sprite()
    {
        // The as cast yields null when the resource is missing or is not a Sprite.
        return Resources.Load("Icons/" + Icon, typeof(Sprite)) as Sprite;
    }

    protected override void DoBuy()
    {
        Client.Send(new Buy { ItemList = new List<Item> { Item }, Currency = Currency });
    }
}

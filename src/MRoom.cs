/*
 * Reads a room definition from XML, taking its id from the RefId attribute and its optional newbie
 * marker and semicolon-separated flags from child elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class MRoom
{
    public int Id;
    public string Name;
    public string DisplayName;
    public int MaxPlayers;
    public string AssetBundle;
    public string CardBackColor;
    public string RequireTable;
    public int MaxLevel;
    public bool Newbie = false;
    public List<string> Flags = new List<string>();

    internal MRoom(XmlElement root)
    {
        Id = root.RefId();
        Name = root.GetAttribute("Name");
        DisplayName = root.GetAttribute("DisplayName");
        MaxPlayers = int.Parse(root.GetAttribute("MaxPlayers"));
        AssetBundle = root.Child("AssetBundle");
        CardBackColor = root.Child("CardBackColor");
        RequireTable = root.Child("RequireTable");
        MaxLevel = root.ChildInt("max_level");

        // The element's presence alone sets Newbie; its content is not read.
        root.Child("newbie", n => Newbie = true);
        root.Child("Flags", element =>
        {
            // A Value of "a;b" gives two flags; an empty Value adds one empty string.
            Flags.AddRange(element.Value().Split(';'));
        });
    }
}

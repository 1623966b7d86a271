/*
 * Builds one achievement record from an XML element, reading attributes and child Value attributes
 * through the XMLHelper extensions, so a missing child leaves an empty string or zero. Index
 * places the achievement in a four-column grid from its cell position, DisplayNameEx formats the
 * extended name for the current wardrobe gender, and Sprite loads its icon by system name.
 */
using System;
using System.Xml;
using UnityEngine;

public class MAchievement
{
    public int Id;
    public string SysName;
    public bool Enabled;
    public Vector2 CellPosition;
    public string DisplayName;
    public int Type;
    public string Description;
    public string Hint;
    public string WayToGain;
    public string VKImage;
    public string OKImage;
    public string MMImage;
    public string PlayGames;
    public string GameCenter;
    public bool VisibilityPreview;
    public bool VisibilityAchiev;
    private string _displayNameEx;

    internal MAchievement(XmlElement root)
    {
        Id = root.Id();
        SysName = root.GetAttribute("sys_name");
        Enabled = root.GetAttribute("enabled") == "1";
        // Needs a CellPosition child with integer posx and posy attributes; without them the
        // constructor throws.
        CellPosition = new Vector2(int.Parse(root["CellPosition"].GetAttribute("posx")), int.Parse(root["CellPosition"].GetAttribute("posy")));
        DisplayName = root.Child("display_name");
        _displayNameEx = root.Child("display_name_ex");
        Type = root.ChildInt("type");
        Description = root.Child("description");
        Hint = root.Child("hint");
        WayToGain = root.Child("way_to_gain");
        VKImage = root.Child("vk_image");
        OKImage = root.Child("ok_image");
        MMImage = root.Child("mm_image");
        PlayGames = root.Child("playgames");
        GameCenter = root.Child("gamecenter");
        VisibilityPreview = root.Child("visibility_preview") == "1";
        VisibilityAchiev = root.Child("visibility_achiev") == "1";
    }

    public int Index
    {
        get
        {
            // Row-major with four columns: x=2, y=1 gives 1*4+2 = 6.
            return (int)CellPosition.y * 4 + (int)CellPosition.x;
        }
    }

    public string DisplayNameEx
    {
        get
        {
            // Falls back to male when no wardrobe is loaded; otherwise only gender 1 counts as
            // male.
            bool male = true;
            if (Client.Wardrobe != null)
                male = Client.Wardrobe.Body.Gender == 1;
            return MessageUtil.Format(_displayNameEx, male);
        }
    }

    public Sprite Sprite()
    {
        // Yields null when no sprite exists at that path.
        return Resources.Load("Icons/ach_" + SysName, typeof(Sprite)) as Sprite;
    }
}

/*
 * Reads an item group from XML: id, a unique key from the ItemGroup attribute, folder, gender
 * where m means male and anything else female, and a display name with escaped quotes restored.
 */
using System.Xml;

public class MItemGroup
{
    public int Id;
    public string Unique;

    public MGenderType Gender;
    public string Folder;
    public string DisplayName;
    public string Icon;

    internal MItemGroup(XmlElement root)
    {
        Id = XMLHelper.Id(root);
        Unique = root.GetAttribute("ItemGroup");

        Folder = root.GetAttribute("Folder");
        Gender = root.GetAttribute("Gender") == "m" ? MGenderType.Male : MGenderType.Female;
        DisplayName = XMLHelper.Child(root, "DisplayName", "Value").Replace("&#34;", "\"");
        Icon = XMLHelper.Child(root, "Icon", "Value");
    }
}

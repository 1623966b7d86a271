/*
 * Reads a gear set: gender attribute 1 means male and anything else female, and item ids come from
 * Item elements at any depth below the root.
 */
using System.Collections.Generic;
using System.Xml;

public class MGearSet
{
    public int Id;
    public MGenderType Gender;
    public List<int> Items;

    internal MGearSet(XmlElement root)
    {
        Id = XMLHelper.Id(root);
        Gender = root.GetAttribute("gender") == "1" ? MGenderType.Male : MGenderType.Female;
        Items = new List<int>();

        foreach (XmlElement element in root.GetElementsByTagName("Item"))
        {
            Items.Add(int.Parse(element.GetAttribute("id")));
        }
    }
}

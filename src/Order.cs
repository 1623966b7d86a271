/*
 * Reads a purchasable order and its list of elements from XML; each element's attributes must
 * parse as numbers or construction throws.
 */
using System.Collections.Generic;
using System.Xml;

public class MOrderElement
{
    public string Type;
    public long Value;
    public string Text;
    public int Position;

    internal MOrderElement(XmlElement root)
    {
        Type = root.GetAttribute("type");
        // Value is parsed as a long, so amounts beyond the int range are accepted.
        Value = long.Parse(root.GetAttribute("value"));
        Text = root.GetAttribute("text");
        Position = int.Parse(root.GetAttribute("position"));
    }
}

public class MOrder
{
    public int Id;
    public string Name;
    public string Section;
    public int Position;
    public string Price;
    public string Message;
    public string Title;
    public string Sku;
    public List<MOrderElement> Elements = new List<MOrderElement>();

    internal MOrder(XmlElement root)
    {
        Id = root.Id();
        Name = root.Child("Name");
        Title = root.Child("Title");
        Section = root.Child("Section");
        Position = root.ChildInt("Position");
        Price = GetPrice(root);
        Message = root.Child("Message");
        // GetElementsByTagName matches Element tags at any depth below the order, in document
        // order, not only direct children.
        foreach (XmlElement element in root.GetElementsByTagName("Element"))
        {
            Elements.Add(new MOrderElement(element));
        }
        Sku = Name;
    }

    internal static string GetPrice(XmlElement root)
    {
        // Empty string when there is no Price_an child.
        return root.Child("Price_an");
    }
}

/*
 * Supplies extension methods that read XmlElement attributes and named child elements, which the
 * catalogue classes use to fill their fields, plus a plain config holder. The Child helpers return
 * an empty string, zero or false when the child element is missing, but int.Parse still throws
 * when a present element or a direct attribute holds no number.
 */
using System;
using UnityEngine;
using System.Xml;

public class MConfig
{
    public string Value;
    public string Text;
    public string Description;
}

public static class XMLHelper
{
    /// <summary>
    /// Runs the callback only when a child with that tag exists, for optional sections.
    /// </summary>
    public static void Child(this XmlElement root, string tagName, Action<XmlElement> callback)
    {
        XmlElement e = root[tagName];
        if (e != null)
            callback(e);
    }

    public static string Value(this XmlElement root)
    {
        return root.GetAttribute("Value");
    }

    public static string Child(this XmlElement root, string tagName, string attrName = "Value")
    {
        // The indexer returns the first child element with this name.
        XmlElement element = root[tagName];
        if (element != null)
            return element.GetAttribute(attrName);
        return string.Empty;
    }

    public static int ChildInt(this XmlElement root, string tagName, string attrName = "Value")
    {
        XmlElement element = root[tagName];
        if (element != null)
            return int.Parse(element.GetAttribute(attrName));
        return 0;
    }

    public static bool ChildBool(this XmlElement root, string tagName, string attrName = "Value")
    {
        XmlElement element = root[tagName];
        // Only the exact text "1" reads as true; "true" or "yes" give false.
        if (element != null)
            return element.GetAttribute(attrName) == "1";
        return false;
    }

    public static int Int(this XmlElement root, string attr = "Value")
    {
        return int.Parse(root.GetAttribute(attr));
    }

    public static float Float(this XmlElement root, string attr = "Value")
    {
        // The catalogue writes "1.5" whatever the device's locale.
        return float.Parse(root.GetAttribute(attr), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static bool Bool(this XmlElement root, string attr = "Value")
    {
        return root.GetAttribute(attr) == "1";
    }

    public static int Id(this XmlElement root)
    {
        return int.Parse(root.GetAttribute("id"));
    }

    public static int RefId(this XmlElement root)
    {
        return int.Parse(root.GetAttribute("RefId"));
    }
}

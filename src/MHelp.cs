/*
 * Parses a help page into a title and one element per child node.
 */
using System.Collections.Generic;
using System.Xml;

public class MHelp
{
    public string title;
    public List<MHelpElement> elements;

    internal MHelp(XmlElement root)
    {
        title = root.GetAttribute("title");
        elements = new List<MHelpElement>();

        foreach (XmlElement child in root.ChildNodes)
        {
            elements.Add(new MHelpElement(child));
        }
    }
}

public class MHelpElement
{
    public string title;
    public string header;
    public string text;
    public List<string> exampleTexts;

    internal MHelpElement(XmlElement root)
    {
        title = root.GetAttribute("title");
        // An element titled Example1: is an example block: its title is cut to its first seven
        // characters, the first child's value becomes the header and the rest stay as example
        // texts. It needs at least one child, or exampleTexts[0] throws.
        if (title == "Example1:")
        {
            title = title.Substring(0, 7);
            exampleTexts = new List<string>();
            foreach (XmlElement child in root.ChildNodes)
            {
                exampleTexts.Add(child.GetAttribute("value"));
            }
            header = exampleTexts[0];
            exampleTexts.RemoveAt(0);
        }
        else
        {
            header = XMLHelper.Child(root, "header", "value");
            text = XMLHelper.Child(root, "text", "value").Replace("&#34;", "\"");
        }
    }
}

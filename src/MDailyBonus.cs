/*
 * Reads one daily bonus entry by walking the element's children: Position gives the day, Message
 * the text, and each Element's type attribute picks which reward field takes its text. Unknown
 * types are ignored, a repeated child overwrites the earlier value, and a non-numeric Position
 * makes int.Parse throw.
 */
using System.Xml;

public class MDailyBonus {
    public int day;
    public string chips;
    public string xp;
    public string tickets;
    public string message;

    internal MDailyBonus(XmlElement root) {
        foreach (XmlElement child in root.ChildNodes) {
            if (child.Name == "Position")
                day = int.Parse(child.GetAttribute("Value"));
            if (child.Name == "Message")
                message = child.GetAttribute("Value");
            if (child.Name == "Element")
                switch (child.GetAttribute("type")) {
                case "add_chips":
                    chips = child.GetAttribute("text");
                    break;
                case "buff_xp":
                    xp = child.GetAttribute("text");
                    break;
                case "add_cmp_tickets":
                    tickets = child.GetAttribute("text");
                    break;
                }
        }
    }
}

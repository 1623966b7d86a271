/*
 * Builds a competition entry from an XML element: id from its attribute, name and cost from child
 * values, and a type mapped from the Type string. A type string matching none of the three
 * constants leaves type at its default, NONE.
 */
using System.Xml;

public enum ECompetitionType
{
    NONE, DAILY, WEEKLY, MONTHLY
}

public class MCompetition
{
    const string DAILY = "competitionDaily";
    const string WEEKLY = "competitionWeekly";
    const string MONTHLY = "competitionMonthly";

    public ECompetitionType type;
    public string id;
    public string name;
    public string cost;

    internal MCompetition(XmlElement root)
    {
        id = root.GetAttribute("id");
        name = XMLHelper.Child(root, "ShortName", "Value");
        cost = XMLHelper.Child(root, "Cost", "Value");

        switch (XMLHelper.Child(root, "Type", "Value"))
        {
            case DAILY:
                type = ECompetitionType.DAILY;
                break;

            case WEEKLY:
                type = ECompetitionType.WEEKLY;
                break;

            case MONTHLY:
                type = ECompetitionType.MONTHLY;
                break;
                
            default:
                break;
        }
    }
}

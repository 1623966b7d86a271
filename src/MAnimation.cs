/*
 * Reads an animation description from XML and recursively nests each child element as a
 * sub-animation keyed by its id.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class MAnimation
{
    public int Id;
    public string Name;
    public float Speed;
    public string AssetBundle;
    public int Priority;
    public string ActionType;
    public int ActionTypeId;
    public Dictionary<int, MAnimation> Children;

    internal MAnimation(XmlElement root)
    {
        Id = root.Id();
        Name = root.GetAttribute("name");
        Speed = root.Float("speed");
        AssetBundle = root.GetAttribute("asset_bundle");
        Priority = root.Int("priority");
        ActionType = root.GetAttribute("action_type");
        ActionTypeId = root.Int("action_type_id");

        Children = new Dictionary<int, MAnimation>();
        // Every child node must be an element with a numeric id; a duplicate id makes
        // Dictionary.Add throw.
        foreach (XmlElement child in root.ChildNodes)
        {
            Children.Add(child.Id(), new MAnimation(child));
        }
    }
}

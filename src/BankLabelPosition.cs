/*
 * Places the pot label in the world above the object named pot. In Start, it also creates one
 * point per side-pot spawn it finds and hands each point to the matching side-pot label. The
 * spawns are looked up by name from index 0, up to six, and the search stops at the first missing
 * one. The offset set in UpdatePosition depends on the pot's heading.
 */
using System.Collections.Generic;
using UnityEngine;

public class BankLabelPosition : WorldPositonLabel
{
    // Variables
    [SerializeField]
    private GameObject _availableImage;
    [SerializeField]
    private GameObject _blockedImage;

    [SerializeField]
    private List<GameObject> _sidePotList;
    [SerializeField]
    private List<Vector3> _sidePotPosition;

    [HideInInspector]
    public Transform TargetTransform;
    [HideInInspector]
    public List<GameObject> SidePotPoints;

    List<Transform> _targets = new List<Transform>();

    private void Start()
    {
        // The search stops at the first gap, so spawns 0, 1 and 3 yield only two targets.
        for (int a = 0; a < 6; a++)
        {
            GameObject sidePotObject = GameObject.Find("sidepot_spawn_" + a.ToString());
            if (sidePotObject == null)
            {
                break;
            }
            _targets.Add(sidePotObject.transform);
        }

        TargetTransform = GameObject.Find("pot").transform;
        UpdatePosition();

        for (int i = 0; i < _targets.Count; i++)
        {
            // Each point copies its spawn's parent and local position. The i-th entry of
            // _sidePotList is expected to carry a SidePotLabelPosition, since the two lists are
            // matched by index.
            GameObject point = new GameObject();
            point.transform.SetParent(_targets[i].parent, false);
            point.transform.localScale = new Vector3(1f, 1f, 1f);
            point.transform.localPosition = _targets[i].localPosition;
            point.name = "pointSidePot_" + i;
            SidePotPoints.Add(point);

            _sidePotList[i].GetComponent<SidePotLabelPosition>().TargetTransform = point.transform;
            _sidePotList[i].GetComponent<SidePotLabelPosition>().UpdatePosition();
        }
    }

    private void UpdatePosition()
    {
        if (TargetTransform)
        {
            WorldPosition = TargetTransform.position + new Vector3(0, 1.0f, 0);

            float yRot = TargetTransform.rotation.eulerAngles.y;
            // A pot turned about 90 or 270 degrees around Y, within 10 degrees either way, gets
            // its offset along Z. Any other heading, such as 0 or 180, gets it along X.
            if ((yRot >= 260f && yRot <= 280f) || (yRot >= 80f && yRot <= 100f))
            {
                PositionOffset = new Vector3(0f, 0f, -2f);
            }
            else
            {
                PositionOffset = new Vector3(-2f, 0f, 0f);
            }
            Debug.Log("TargetTransform Rotate = "+ TargetTransform.rotation.eulerAngles);
        }
        else
        {
            TargetTransform = GameObject.Find("pot").transform;
        }

        // Update is called directly in both branches, rather than waiting for the next frame.
        Update();
    }
}

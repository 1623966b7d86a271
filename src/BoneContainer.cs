/*
 * Records the attached SkinnedMeshRenderer's root bone and bone list as GameObject names, so they
 * can be kept as plain strings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bone container.
/// </summary>
public class BoneContainer : MonoBehaviour
{
    /// <summary>
    /// The root bone.
    /// </summary>
    public string RootBone;

    /// <summary>
    /// The bones.
    /// </summary>
    public List<string> Bones;

    public bool CombineAllowed = true;

	/// <summary>
	/// Does the work.
	/// </summary>
	public void DoWork ()
	{
	    var renderer = GetComponent<SkinnedMeshRenderer>();
	    if (renderer == null)
	    {
	        Debug.LogError("There no skinned mesh renderer attached!");
	        return;
	    }

	    // If the renderer is missing or has no bones, an error is logged and the previous Bones
	    // and RootBone stay as they were.
	    if (renderer.bones.Length == 0)
	    {
	        Debug.LogError("No bones in a skinned mesh renderer!");
	        return;
	    }

	    Bones = new List<string>();

	    if (renderer.rootBone != null)
	    {
	        RootBone = renderer.rootBone.gameObject.name;
	    }
	    else
	    {
	        RootBone = string.Empty;
	    }

	    // Names keep the renderer's bone order, so each index in Bones matches the same index in
	    // renderer.bones; duplicate names are kept.
	    foreach (var bone in renderer.bones)
	    {
	        Bones.Add(bone.gameObject.name);
	    }
	}
}

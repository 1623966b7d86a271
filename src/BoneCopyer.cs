using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Bone copyer.
/// </summary>
[ExecuteInEditMode]
public class BoneCopyer : MonoBehaviour
{
    /// <summary>
    /// The target skeleton.
    /// </summary>
    public Transform TargetSkeleton;

    /// <summary>
    /// The bones.
    /// </summary>
    public List<Transform> Bones;

    /// <summary>
    /// The new bones.
    /// </summary>
    public List<Transform> BonesNew;

	/// <summary>
	/// Copy this instance.
	/// </summary>
	public void Copy ()
	{
	    var renderer = GetComponent<SkinnedMeshRenderer>();

	    if (renderer == null)
	    {
	        return;
	    }

	    if (renderer.bones.Length == 0)
	    {
	        return;
	    }

	    // Assumes a root bone exists and that every name is found under TargetSkeleton.
	    renderer.rootBone = TargetSkeleton.FindDeepChild(renderer.rootBone.gameObject.name);

	    // Bones keeps the originals and BonesNew their matches, of this run only.
	    Bones.Clear();
	    BonesNew.Clear();
	    for (var i = 0; i < renderer.bones.Length; i++ )
	    {
	        Bones.Add(renderer.bones[i]);
	        renderer.bones[i] = TargetSkeleton.FindDeepChild(renderer.bones[i].gameObject.name);
	        BonesNew.Add(TargetSkeleton.FindDeepChild(renderer.bones[i].gameObject.name));
	    }

	    renderer.bones = BonesNew.ToArray();
	}
}

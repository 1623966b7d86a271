/*
 * Holds a list of audio clips assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundList : MonoBehaviour
{
    public List<AudioClip> Sounds;
}

/*
 * Groups a list of audio sources with one shared volume multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioSourceInfo
{
    public List<AudioSource> sourceList;
    public float volumeFactor;
}

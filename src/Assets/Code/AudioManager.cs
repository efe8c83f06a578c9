/*
 * Plays, through one audio source, the first listed clip whose name equals the given string; an
 * unmatched name passes null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private List<AudioClip> clips;

    public void Shot(string clipName)
    {
        audioSource.PlayOneShot(clips.Find(x => x.name == clipName));
    }
}

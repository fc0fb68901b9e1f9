/*
 * Pairs a name with an AudioClip, set by the constructor and exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioTrack {
    /// <summary>
    /// SerializeField lets Unity serialize these private fields.
    /// </summary>
    [SerializeField]
    private string _name;

    [SerializeField]
    private AudioClip _clip;

    public AudioTrack(string name, AudioClip clip) {
        _name = name;
        _clip = clip;
    }

    public string name {
        get { return _name; }
    }

    public AudioClip clip {
        get { return _clip; }
    }

}

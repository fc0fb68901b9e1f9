/*
 * Pools child AudioSource tracks and plays clips on them, given by name or directly, through
 * static methods that forward to the single registered instance. Names resolve through the
 * serialized clips table, and playing without a track index reuses the first idle source or
 * creates a new track. Queued playback and fades run as coroutines on this component. Awake must
 * have run before any static call, since Instance is set only there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class AudioManager : MonoBehaviour
{
    static AudioManager Instance;
    public AudioTrack[] clips;
	[SerializeField] List<AudioSource> tracks = new List<AudioSource>();
	
	public static AudioManager GetInstance()
    {
        return Instance;
    }
	
    void Awake()
    {
        // A second AudioManager throws instead of replacing the first, so only one may be awake at
        // a time.
        if(Instance)
            throw new System.Exception("Singleton error");
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

	//IE
	public static AudioSource AddTrack()
	{
        return Instance.DoAddTrack();
    }
    public static void RemoveTrack(AudioSource src)
    {
        Instance.DoRemoveTrack(src);
    }

    public static void Play(string clip, AudioSource src)
    {
        Instance.DoPlay(clip, src);
    }
	
	public static AudioSource Play(AudioClip clip)
	{
		return Instance.DoPlay(clip);
	}

    public static AudioSource Play(string clip, int track)
    {
        return Instance.DoPlay(clip, track);
    }
	
	public static AudioSource Play(AudioClip clip, int track)
	{
		return Instance.DoPlay(clip, track);
	}
	
	public static AudioSource Play(string clip)
	{
		return Instance.DoPlay(clip);
	}
	
    public static AudioSource PlayQueued(string clip1, string clip2, bool loopClip2)
    {
        return Instance.DoPlayQueued(clip1, clip2, loopClip2);
    }

    public static void Stop(int track)
    {
        Instance.DoStop(track);
    }

    public static void Stop(string clip)
    {
        Instance.DoStop(clip);
    }
    public static void StopAll()
    {
        Instance.DoStopAll();
    }

    public static void StopAllAndClean(AudioSource[] exceptions)
    {
        Instance.DoStopAllAndClean(exceptions);
    }

    public static void StopAllAndClean()
    {
        Instance.DoStopAllAndClean();
    }
    public static void Clean()
    {
        Instance.DoClean();
    }

    public static AudioSource GetTracksSource(string clip)
    {
        return Instance.DoGetTracksSource(clip);
    }

    public static AudioSource GetTracksSource(AudioClip clip)
    {
        return Instance.DoGetTracksSource(clip);
    }

    public static void FadeOutTrack(string clip, float fadeSpeed, bool destroyOnComplete)
    {
        FadeOutTrack(Instance.GetClip(clip), fadeSpeed, destroyOnComplete);
    }
    public static void FadeOutTrack(AudioClip clip, float fadeSpeed, bool destroyOnComplete)
    {
        Instance.DoFadeOutTrack(clip, fadeSpeed, destroyOnComplete);
    }

    //Main
    AudioSource DoAddTrack()
    {
        GameObject go = new GameObject("Track " + tracks.Count);
        AudioSource source = go.AddComponent<AudioSource>();
        tracks.Add(source);
        go.transform.parent = transform;
        return source;
    }
    void DoRemoveTrack(AudioSource src)
    {
        // The source leaves the list before Destroy, which itself only takes effect at the end of
        // the frame.
        int index = tracks.IndexOf(src);
        AudioSource s = tracks[index];
        tracks.RemoveAt(index);
        Destroy(s.gameObject);
    }
    void DoRemoveTrack(int index)
    {
        AudioSource s = tracks[index];
        tracks.RemoveAt(index);
        Destroy(s.gameObject);
    }
    AudioSource GetSource()
	{
		// The first track that is not playing is reused before a new one is made; e.g. with track
		// 0 busy and track 1 idle, track 1 is returned.
		for(int i = 0; i < tracks.Count; i++)
		{
			Debug.Log(tracks[i] + " " + tracks[i].isPlaying);
			if(!tracks[i].isPlaying)
			{
				Debug.Log("returning " + tracks[i]);
				return tracks[i];
			}
		}
		return AddTrack();
	}
	
	AudioClip GetClip(string n)
	{
		// Linear search by name: on duplicates the first entry wins, and an unknown name returns
		// null.
		for(int i = 0; i < clips.Length; i++)
		{
			AudioTrack t = clips[i];
			if(t.name == n)
				return t.clip;
		}
		return null;
	}
	
	AudioSource DoGetTracksSource(string clip)
	{
		return DoGetTracksSource(GetClip(clip));
	}

	AudioSource DoGetTracksSource(AudioClip clip)
	{
		// Matches by clip reference and returns the first hit; a null clip, as from an unknown
		// name, matches a track whose clip is unset.
		foreach(AudioSource src in tracks)
		{
			if(src.clip == clip)
				return src;
		}
		return null;
	}
	
	void DoPlay(string clip, AudioSource src)
	{
		src.clip = GetClip(clip);
		src.Play();
	}
	
	AudioSource DoPlay(string clip)
	{
		AudioSource src = GetSource();
		src.clip = GetClip(clip);
		src.Play();	
		return src;
	}
	
	AudioSource DoPlay(AudioClip clip)
	{
		AudioSource src = GetSource();
		src.clip = clip;
		src.Play();
		return src;
	}
	
	AudioSource DoPlay(string clip, int track)
	{
		return Play(GetClip(clip), track);
	}

    AudioSource DoPlay(AudioClip clip, int track)
    {
        // The index is not checked, so it must lie between 0 and tracks.Count - 1.
        tracks[track].clip = clip;
        tracks[track].Play();
		return tracks[track];
    }

    void DoStop(string clip)
    {
        AudioSource src = DoGetTracksSource(clip);
        if (src)
            src.Stop();
    }

    void DoStop(int track)
    {
        tracks[track].Stop();
    }

    void DoStopAll()
    {
        foreach (AudioSource src in tracks)
        {
            src.Stop();
        }
        // Stopping coroutines cancels pending queued clips and running fades, leaving a fading
        // source at its reduced volume.
        StopAllCoroutines();
    }

    void DoStopAllAndClean()
    {
        StopAllAndClean(new AudioSource[0]);
    }

    void DoStopAllAndClean(AudioSource[] exceptions)
    {
        foreach (AudioSource src in tracks)
        {
            bool shouldStop = true;
            // Exceptions are compared by reference, so an empty array, as DoStopAllAndClean()
            // passes, stops every track.
            foreach (AudioSource e in exceptions)
            {
                if (e == src)
                {
                    shouldStop = false;
                    break;
                }
            }

            if (shouldStop)
                src.Stop();
        }
        // As in DoStopAll, pending queued clips and fades are cancelled with the tracks.
        StopAllCoroutines();
        // Clean destroys only sources that are not playing, so excepted tracks keep playing as
        // children but are dropped from the list.
        Clean();
        tracks.Clear();
    }
    void DoStopAll(AudioSource[] exceptions)
    {
        foreach (AudioSource src in tracks)
        {
            bool shouldStop = true;
            foreach (AudioSource e in exceptions)
            {
                if (e == src)
                {
                    shouldStop = false;
                    break;
                }
            }

            if (shouldStop)
                src.Stop();
        }
    }

    void DoClean()
    {
        foreach (AudioSource src in tracks)
        {
            if (!src.isPlaying)
                Destroy(src.gameObject);
        }
        // Still-playing sources survive as children but can no longer be found by clip or index.
        tracks.Clear();
    }
	
    AudioSource DoPlayQueued(string clip1, string clip2, bool loopClip2)
    {
        AudioSource src = DoPlay(clip1);
        StartCoroutine(TrackClip(src, GetClip(clip2), loopClip2));
        return src;
    }

    IEnumerator TrackClip(AudioSource src, AudioClip clip, bool loopClip)
    {
        // Polls once per frame, so a looping first clip keeps this waiting until something stops
        // its source.
        while (src.isPlaying)
        {
            yield return 0;
        }
        // Takes the first idle track, which may be the very source that just finished.
        AudioSource newSrc = DoPlay(clip);
        newSrc.loop = loopClip;
    }

    void DoFadeOutTrack(AudioClip clip, float fadeSpeed, bool destroyOnComplete)
    {
        StartCoroutine(FadeOutTrackRoutine(DoGetTracksSource(clip), fadeSpeed, destroyOnComplete));
    }

    IEnumerator FadeOutTrackRoutine(AudioSource src, float fadeSpeed, bool destroyOnComplete)
    {
        float vol = src.volume;
        while (src.volume > 0)
        {
            // Each frame moves the volume a fraction deltaTime * fadeSpeed toward zero, so the
            // fade is exponential; e.g. volume 1, fadeSpeed 2 and deltaTime 0.016 give 0.968. A
            // fraction of 1 or more reaches zero at once, as Lerp clamps.
            src.volume = Mathf.Lerp(src.volume, 0, Time.deltaTime * fadeSpeed);

            if (src.volume < .005f)
                src.volume = 0;

            yield return 0;
        }
        src.Stop();
        // Restores the starting volume after stopping, so the track plays at its former level when
        // reused.
        src.volume = vol;
        if (destroyOnComplete)
        {
            tracks.Remove(src);
            Destroy(src.gameObject);
        }
    }
}

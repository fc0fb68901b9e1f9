/*
 * Plays a song built from clips: the intro, then the middle sections in order on a loop, then the
 * outro, raising OnSongComplete at the end. Each clip runs in a PlaySegment coroutine that polls
 * isPlaying every frame. SegmentComplete then picks the next clip based on currentState. End only
 * sets a flag, so the outro starts after the current middle section finishes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class SlicedSong : MonoBehaviour
{
	public AudioClip intro;
	/// <summary>
	/// Must hold at least one clip, since leaving the intro reads index 0.
	/// </summary>
	public AudioClip[] midSections;
	public AudioClip outro;
	
	private enum State
	{
		Intro,
		Middle,
		Outro
	}

	private State currentState;
	
	private bool playOutro;

	private AudioSource audioSource;
	
	private int currentMiddleSection;
	
	/// <summary>	The song complete event. </summary>
	public event System.Action OnSongComplete;
	
	void Awake()
	{
		audioSource = audio;
	}
	
	public void Play()
	{
		playOutro = false;
		
		currentState = State.Intro;
		
		// A song already playing is stopped, so only one segment chain runs.
		StopCoroutine("PlaySegment");
		
		StartCoroutine("PlaySegment", intro);
	}
	
	public void End()
	{
		playOutro = true;
	}
	
	IEnumerator PlaySegment(AudioClip clip)
	{
		audioSource.clip = clip;
		audioSource.Play();
		
		while(audioSource.isPlaying)
		{
			yield return null;
		}
		
		SegmentComplete();
	}

	void SegmentComplete()
	{
		switch (currentState)
		{
			case State.Intro:
				
				currentMiddleSection = 0;
				
				currentState = State.Middle;
				
				StartCoroutine("PlaySegment", midSections[currentMiddleSection]);
				
				break;
			
			case State.Middle:
				
				if (playOutro)
				{
					currentState = State.Outro;
					StartCoroutine("PlaySegment", outro);
				}
				else
				{
					// Wraps the index: with three sections, 2 + 1 becomes 0.
					currentMiddleSection = (int)Mathf.Repeat(currentMiddleSection + 1, midSections.Length);
					
					StartCoroutine("PlaySegment", midSections[currentMiddleSection]);
				}
				
				break;
			
			case State.Outro:
				
				if (OnSongComplete != null)
				{
					OnSongComplete();
				}
				
				break;
		}
		
	}
}

/*
 * Keyboard test for SlicedSong: Space starts or restarts it, Down Arrow asks for the outro, and
 * completion is logged.
 */
using UnityEngine;

public class SlicedSongTester : MonoBehaviour
{
	public SlicedSong song;

	void OnEnable()
	{
		song.OnSongComplete += SongComplete;
	}
	
	void OnDisable()
	{
		song.OnSongComplete -= SongComplete;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			song.Play();
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			song.End();
		}
	}

	void SongComplete()
	{
		Debug.Log("All done!");
	}
}

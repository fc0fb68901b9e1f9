/*
 * Starts every sprite animation in sparkles together.
 */
using UnityEngine;

public class SparkleBurst : MonoBehaviour
{
	public UISpriteAnimation[] sparkles;
	
	public void Play()
	{
		foreach (UISpriteAnimation sparkle in sparkles)
		{
			sparkle.Play();
		}
	}
}

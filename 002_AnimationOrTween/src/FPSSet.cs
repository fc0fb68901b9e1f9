/*
 * On Awake, requests a target frame rate of 60 frames per second.
 */
using UnityEngine;

public class FPSSet : MonoBehaviour 
{
	void Awake()
	{
		Application.targetFrameRate = 60;
	}
}

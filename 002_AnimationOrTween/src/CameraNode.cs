using System;
using UnityEngine;

/// <summary>
/// Rail node which has location information and time information
/// for how long the camera should last here.
/// </summary>
[Serializable]
public class CameraNode
{
	public string name = string.Empty;

	/// <summary>
	/// Both reads require location to be assigned and give its pose relative to its parent, not
	/// world space.
	/// </summary>
	public Vector3 position{
		get { return location.localPosition; }
	}

	public Quaternion rotation{
		get{ return location.localRotation;}
	}

	public Transform location;
	public bool useGlobalCurves = false;
	public AnimationCurve inCurve;
	public AnimationCurve outCurve;
	public float inTime;
	public float outTime;
}

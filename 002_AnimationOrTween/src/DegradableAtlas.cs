using System;
using UnityEngine;

public class DegradableAtlas : DegradableObject
{
	/// <summary>
	/// Loads from the "UI/" path as MonoBehaviour assets.
	/// </summary>
	protected override string _path {get {return "UI/";}}
	protected override Type _typeModified {get {return typeof(MonoBehaviour);}}
}

/*
 * When a prefab from the Prefabs/ resource path is loaded, instantiates a copy as a child of this
 * object at zero local position and rotation, then hands it to DidLoad.
 */
using UnityEngine;
using System;

/// <summary>
/// Allows the degradation and instantiation of prefabs found in Resources/Prefabs/
/// </summary>
[AddComponentMenu("Bully!/Degradation System/Degradable GameObject")]
public class DegradableGameObject : DegradableObject
{
	public Action<GameObject> DidLoad;
	protected override string _path {get {return "Prefabs/";}}
	protected override Type _typeModified {get {return typeof(GameObject);}}
	
	protected override void OnLoad (UnityEngine.Object obj)
	{
		GameObject gameObj = (GameObject)Instantiate(obj);
		
		// Unity names instances "<name>(Clone)", so dropping the last 7 characters restores the
		// prefab's own name.
		gameObj.name = gameObj.name.Remove(gameObj.name.Length-7);
		
		Transform gameTransform = gameObj.transform;
		
		gameTransform.parent = transform;
		gameTransform.localPosition = Vector3.zero;
		gameTransform.localRotation = Quaternion.Euler(Vector3.zero);
		

		if (DidLoad != null)
			DidLoad(gameObj);
	}
}

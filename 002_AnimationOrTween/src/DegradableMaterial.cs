/*
 * Replaces one slot, materialID, in the attached renderer's material array with a Material loaded
 * from the Materials/ resource path, and destroys that slot's material on unload.
 */
using UnityEngine;
using System;

[AddComponentMenu("Bully!/Degradation System/Degradable Material")]
[RequireComponent(typeof(Renderer))]
public class DegradableMaterial : DegradableObject
{
	public int materialID;
	[SerializeField]
	private Renderer _renderer;
	
	protected override string _path {get {return "Materials/";}}
	protected override Type _typeModified {get {return typeof(Material);}}
	
	protected override void Init ()
	{
		_renderer = renderer;
	}

	protected override void Unload ()
	{		
		if (! _renderer ) _renderer = renderer;
		
		Destroy(_renderer.materials[materialID]);
		
		Material[] mats = new Material[_renderer.materials.Length];
		
		for( int i = 0; i < mats.Length; i++)
		{
			mats[i] = _renderer.materials[i];
		}
		
		_renderer.materials = mats;
	}

	protected override void OnLoad (UnityEngine.Object obj)
	{		
		Material[] mats = new Material[_renderer.materials.Length];
		
		for( int i = 0; i < mats.Length; i++)
		{
			mats[i] = _renderer.materials[i];
		}
		
		// Only the materialID slot changes; the other slots are copied through. The whole array is
		// assigned back because Renderer.materials returns a copy, so editing an element alone
		// would not reach the renderer.
		mats[materialID] = (Material)obj;
		
		_renderer.materials = mats;
	}
}

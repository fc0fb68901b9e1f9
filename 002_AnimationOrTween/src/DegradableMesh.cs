/*
 * Replaces the mesh on this object's skinned or plain renderer with one taken from a model loaded
 * from the Models/ resource path. OnLoad instantiates the model under a unique temporary name,
 * finds the child at the stored hierarchy path, takes its mesh, and then destroys the temporary
 * copy. Unloading clears or destroys the mesh, and degrading destroys the root object.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Bully!/Degradation System/Degradable Mesh")]
public class DegradableMesh : DegradableObject 
{
	[SerializeField]
	private Transform 				root;
	[SerializeField]
	private MeshFilter 				_filter;
	[SerializeField]
	private SkinnedMeshRenderer 	_skin;
	[SerializeField]
	private string					hierarchy = string.Empty;
	[SerializeField]
	private bool					skinnedMesh = true;
	
	protected override string _path {get {return "Models/";}}
	protected override Type _typeModified {get {return typeof(Mesh);}}
				
	protected override void Init()
	{
		if (skinnedMesh)
			_skin = GetComponent<SkinnedMeshRenderer>();
		else
			_filter = GetComponent<MeshFilter>();
	}
		
	protected override void OnLoad (UnityEngine.Object obj)
	{
		GameObject parent = (GameObject)obj;
		
		int length = parent.name.Length;	
		
		GameObject go = (GameObject)Instantiate(parent);
		
		go.name = "$_TEMP_" + go.GetInstanceID() + "_";
		
		// hierarchy begins with the model's own name, which is cut off. For example, model "Hero"
		// with hierarchy "Hero/Body" leaves "/Body", so the search path becomes
		// "$_TEMP_<id>_/Body".
		string substring = hierarchy.Substring(length, hierarchy.Length - length);
		
		GameObject target = GameObject.Find(go.name + substring);
		
		Mesh mesh = null;
		
		if (skinnedMesh)
		{
			mesh = target.GetComponent<SkinnedMeshRenderer>().sharedMesh;

			_skin.sharedMesh = mesh;
		}else
		{
			mesh = target.GetComponent<MeshFilter>().mesh;
			
			_filter.mesh = mesh;
		}

		Destroy(go);
		target = null;

	}
	
	protected override void Unload ()
	{
		if (skinnedMesh)
		{
			_skin.sharedMesh = null;
		}else
		{
			Destroy (_filter.mesh);
		}
	}
	
	protected override void DestroyOnDegrade ()
	{
		Destroy(root.gameObject);
	}
}

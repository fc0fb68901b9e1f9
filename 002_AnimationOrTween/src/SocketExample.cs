/*
 * Spawns the Resources prefab named "Socket Example" and pulls four references from its
 * PrefabSocket, one each by generic getter, untyped getter, string indexer and integer index.
 */
using UnityEngine;

public class SocketExample : MonoBehaviour
{
	public Collider cubeCollider;
	public MeshRenderer cubeRenderer;
	public Camera cam;
	public Transform emptyGameObject;

	// Use this for initialization
	void Start()
	{
		GameObject assetFile = (GameObject)GameObject.Instantiate(Resources.Load("Socket Example"));
		PrefabSocket socket = assetFile.GetComponent< PrefabSocket >();
		
		cubeCollider = socket.GetValue<Collider>("Cube Collider");
		cubeRenderer = (MeshRenderer)socket.GetValue( "Cube Renderer" );
		cam = (Camera)socket["Camera"];
		emptyGameObject = (Transform)socket[ 3 ];
	}
}

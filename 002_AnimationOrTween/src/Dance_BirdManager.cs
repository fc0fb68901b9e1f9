/*
 * Moves a bird model across the screen in front of its own camera while a dance move progresses,
 * then sends it off screen. Awake turns eight screen-edge points into world positions and starts a
 * rotation coroutine that runs for the object's whole life. SetStartPosition must come first: it
 * picks the spawn, start, end and exit points for a direction and snaps the bird to the spawn
 * point. SetBirdPosition is then called repeatedly with a progress value, easing the bird along
 * start to end and setting the facing that LerpRotation follows. BirdMoveOut tweens the bird to
 * the exit point.
 */
using UnityEngine;
using System.Collections;

public class Dance_BirdManager : MonoBehaviour
{	
	private enum State
	{
		Enter,
		Fly, 
		Exit
	}
	
	public Transform birdContainer;
	public Animation birdAnimation;
	public Camera birdCamera;
	public Renderer birdRenderer;
	public Texture2D[] birdSkins;

	private State currentState;
	private Vector3 startPosition;
	private Vector3 spawnPosition;
	private Vector3 endPosition;
	private Vector3 exitPosition;
	private float previousPercentage;
	private Vector3 lookDirection;
	private Vector3 targetPosition;
	private Vector3 leftSpawnPoint;
	private Vector3 leftStartPoint;
	private Vector3 topSpawnPoint;
	private Vector3 topStartPoint; 
	private Vector3 rightSpawnPoint;
	private Vector3 rightStartPoint;
	private Vector3 bottomSpawnPoint;
	private Vector3 bottomStartPoint;
	/// <summary>
	/// Depth handed to ScreenToWorldPoint so that every generated point lies at the bird's own
	/// depth.
	/// </summary>
	private float screenToWorldPointZDistance;
	private float spawnEdgeOffset = 150f;
	private float startEdgeOffset = 100f;
	/// <summary>
	/// Screen height the edge offsets are tuned for; offsets grow in proportion to the real height.
	/// </summary>
	private float baseScreenHeight = 320f;
	

	private void Awake()
	{
		// Example: on a 640-pixel-high screen the scale is 2, so spawn points sit 300 pixels
		// beyond an edge and start points 200 pixels inside it.
		float scale = Screen.height / baseScreenHeight;
		screenToWorldPointZDistance = birdContainer.position.z - birdCamera.transform.position.z;
		// The side points add 100 or subtract 100 unscaled pixels of height, so the bird enters
		// above centre from the left and below centre from the right.
		leftSpawnPoint = GenerateScreenPoint(-spawnEdgeOffset * scale, Screen.height/2 + 100);
		leftStartPoint = GenerateScreenPoint(startEdgeOffset * scale, Screen.height/2);
		bottomSpawnPoint = GenerateScreenPoint(Screen.width /2, -spawnEdgeOffset * scale );
		bottomStartPoint = GenerateScreenPoint(Screen.width /2, startEdgeOffset * scale);
		rightSpawnPoint = GenerateScreenPoint(Screen.width +  spawnEdgeOffset * scale, Screen.height/2 - 100);
		rightStartPoint = GenerateScreenPoint(Screen.width - startEdgeOffset * scale, Screen.height/2);
		topSpawnPoint = GenerateScreenPoint(Screen.width /2, Screen.height + spawnEdgeOffset * scale );
		topStartPoint = GenerateScreenPoint(Screen.width /2, Screen.height - startEdgeOffset * scale);
		
		// The bird and its camera stay hidden until SetStartPosition turns them on.
		TurnOff();
		StartCoroutine("LerpRotation");
	}
	
	
	#region Public Functions
	
	/// <summary>
	/// Each frame turns the bird a fraction of the way toward lookDirection, so a new facing is
	/// reached gradually.
	/// </summary>
	private IEnumerator LerpRotation()
	{
		while(true)
		{
			birdContainer.rotation = Quaternion.Slerp(birdContainer.rotation, Quaternion.Euler(lookDirection), Time.deltaTime * 5f);
			yield return null;
		}
	}
	

	public void SetBirdPosition(RotationDirection direction, float percentage)
	{
		// stop any current iTweens
		iTween.Stop(birdContainer.gameObject);
		
		// A percentage of 1 or more changes no state, so the bird keeps the behaviour it had on
		// the previous call.
		if(percentage <= 0)
			currentState = State.Enter;
		else if(percentage > 0 && percentage < 1)	
			currentState = State.Fly;
		

		
		switch(currentState)
		{
			case State.Enter:	
				// Multiplying by deltaTime makes this a per-frame ease toward the target, not a
				// jump.
				birdContainer.position = Vector3.Lerp(birdContainer.position, startPosition, Time.deltaTime * 5f);
				break;
			case State.Fly:
				switch(direction)
				{
					case RotationDirection.Left:
					case RotationDirection.Right:
						// For sideways moves the end height becomes a sine wave. Example: at 0.5
						// progress it is sin(10), about -0.54 world units. The change stays in
						// endPosition until SetStartPosition resets it.
						endPosition.y = Mathf.Sin(percentage * 20f);	
						break;
				}
				
				targetPosition = Vector3.Lerp(startPosition, endPosition, percentage);
				birdContainer.position = Vector3.Lerp(birdContainer.position, targetPosition, Time.deltaTime * 5f);
				break;
		}
		
		
		// Only forward progress turns the bird sideways. Example: going from 0.500 to 0.501 gives
		// 0.1 after scaling, under 0.2, so the bird faces forward. Any drop in progress does the
		// same.
		float rotationProgress = percentage - previousPercentage;
		
		if((rotationProgress * 100) < .2f || Mathf.Sign(rotationProgress) == -1)
		{
			lookDirection = Vector3.zero;
		}
		else
		{
			// Up and Down have no case here, so lookDirection keeps its previous value for them.
			switch(direction)
			{
				case RotationDirection.Left:
					lookDirection = new Vector3(0f, 90f, 0f);
					break;
				
				case RotationDirection.Right:
					lookDirection = new Vector3(0f, -90f, 0f);
					break;
			}
		}
		
		
		// Stored for the next call's progress difference.
		previousPercentage = percentage;
	}
		
		
	public void RandomizeBirdAppearance()
	{
		// The integer overload of Random.Range excludes its upper bound, so any skin can be
		// picked; birdSkins needs at least one entry.
		birdRenderer.material.mainTexture = birdSkins[Random.Range(0, birdSkins.Length)];
	}
	
	/// <summary>
	/// The direction names where the bird travels to: Left enters at the right edge and flies
	/// toward the left.
	/// </summary>
	public void SetStartPosition(RotationDirection direction)
	{
		TurnOn();
	
		switch(direction)
		{
			case RotationDirection.Left:
				spawnPosition = rightSpawnPoint;
				startPosition = rightStartPoint;
				endPosition = leftStartPoint;
				exitPosition = leftSpawnPoint;
				lookDirection = new Vector3(0, 90, 0);
				break;
			
			case RotationDirection.Up:
				spawnPosition = bottomSpawnPoint;
				startPosition = bottomStartPoint;
				endPosition = topStartPoint;
				exitPosition = topSpawnPoint;
				lookDirection = Vector3.zero;
				break;
				
			case RotationDirection.Right:
				spawnPosition = leftSpawnPoint;
				startPosition = leftStartPoint;
				endPosition = rightStartPoint;
				exitPosition = rightSpawnPoint;
				lookDirection = new Vector3(0, -90, 0);
				break;
				
			case RotationDirection.Down:
				spawnPosition = topSpawnPoint;
				startPosition = topStartPoint;
				endPosition = bottomStartPoint;
				exitPosition = bottomSpawnPoint;
				lookDirection = Vector3.zero;
				break;
		}
		
		// The spawn point lies beyond the screen edge, so the bird begins out of view.
		birdContainer.position = spawnPosition;
	}

	public void BirdMoveOut()
	{
		// Takes one second with an ease-in curve, so the bird speeds up as it leaves.
		iTween.MoveTo(birdContainer.gameObject, iTween.Hash("position", exitPosition, "easeType", iTween.EaseType.easeInCubic, "time", 1));
		
		
	}
	
	#endregion
	
	#region Private Functions
	
	private void TurnOn()
	{
		// Only the container's state is checked, but the container and the camera are always
		// switched together.
		if(birdContainer.gameObject.active)
			return;
		
		birdContainer.gameObject.SetActiveRecursively(true);
		birdCamera.gameObject.SetActiveRecursively(true);
	}
	
	private void TurnOff()
	{
		if(!birdContainer.gameObject.active)
			return;
		
		birdContainer.gameObject.SetActiveRecursively(false);
		birdCamera.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Screen x and y are in pixels, with the origin at the bottom left.
	/// </summary>
	private Vector3 GenerateScreenPoint(float x, float y)
	{
		//get the z, camera has to be the camera that is associated with that layer that you are converting for.
		return birdCamera.ScreenToWorldPoint(new Vector3(x , y , screenToWorldPointZDistance));
	}
		
	#endregion
}

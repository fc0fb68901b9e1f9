/*
 * Stand-alone test for RotationMonitor. It sets a random rotation challenge and shows the target
 * and progress as a double-size GUI label. Once the target is reached it fades the text out and
 * starts a new challenge two seconds later.
 */
using UnityEngine;

public class Dance_Tester : MonoBehaviour
{
	public PhysicalCamera physicalCamera;
	public RotationMonitor rotationMonitor;
	
	private float targetAngle;
	private RotationDirection challengeDirection;
 	
	private Color targetColor = Color.white;
	private Color currentColor = Color.white;
	
	
	
	void OnEnable()
	{
		rotationMonitor.OnTargetAngleReached += OnTargetAngle;
	}

	void OnDisable()
	{
		rotationMonitor.OnTargetAngleReached -= OnTargetAngle;
	}
	
	
	
	void Start()
	{
		physicalCamera.Go();
		Challenge();
	}
	
	
	void Challenge()
	{
		int randomDirection = Random.Range(0, System.Enum.GetNames(typeof(RotationDirection)).Length);
		
		challengeDirection = (RotationDirection)System.Enum.ToObject(typeof(RotationDirection), randomDirection);
		
		if (challengeDirection == RotationDirection.Left || challengeDirection == RotationDirection.Right)
		{
			// Integer Random.Range leaves out the upper bound, so horizontal targets run from 90
			// to 719 degrees and vertical ones from 25 to 44.
			targetAngle = Random.Range(90, 720);
		}
		else
		{
			targetAngle = Random.Range(25, 45);
		}
		
		targetColor = Color.white;

		rotationMonitor.LookFor(targetAngle, challengeDirection);
	}
	
	
	void OnTargetAngle()
	{
		// Challenge sets the colour back to white, so the label fades out and then back in.
		targetColor = Color.clear;
		
		Invoke("Challenge",2);
	}
	
	
	void OnGUI()
	{
		GUI.matrix = Matrix4x4.Scale(Vector3.one * 2);
		currentColor = Color.Lerp(currentColor,targetColor,Time.deltaTime*3);
		GUI.color = currentColor;
		
		Debug.Log(GUI.color);
		
		GUILayout.Label("Rotate " + targetAngle + " degrees in the " + challengeDirection + " direction.");
		GUILayout.Label("Currently completed " + rotationMonitor.percentage + " degrees.");
	}
}

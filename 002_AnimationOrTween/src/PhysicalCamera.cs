/*
 * Turns this transform each frame from the compass and accelerometer, the gyroscope or keyboard
 * axes, easing toward a target rotation and then clamping pitch. Go starts the compass loop; Stop
 * halts every coroutine and turns the compass off. Each loop sets the rotation, raises
 * OnRotationWasUpdated, applies EnforceLimits and waits one frame, so listeners run before the
 * clamp.
 */
using UnityEngine;
using System.Collections;

// A physical camera (Such as a player mounted camera).
public class PhysicalCamera : MonoBehaviour {
	public float smoothingAmount = 7f;
	public float maxVerticalTilt = 80f;

	public event System.Action OnRotationWasUpdated;

	private RotationDirection direction;
	
	private Vector3 targetForward;

	private Transform _transform;
	private Vector3 baseForward;
	private bool hasGyro;
	
	private void Awake()
	{
		// Every loop reads _transform, so they rely on Awake having run.
		_transform = transform;
	}
	
	public void Go()
	{
		StartCoroutine("UseCompass");
	}
	
	public void Stop()
	{
		StopAllCoroutines();
		// UseCompass turns the compass on; Go turns it on again.
		Input.compass.enabled = false;
	}
	
	// No Device Compasses or Gyroscopes, use keyboard:
	private IEnumerator UseKeys()
	{
        while (true)
        {
            // Axis values are scaled by deltaTime times 100, so a full axis turns 100 degrees per
            // second, about 1.67 degrees per frame at 60 fps.
            _transform.Rotate(new Vector3(-Input.GetAxis("Vertical") * (Time.deltaTime * 100),
                            Input.GetAxis("Horizontal") * (Time.deltaTime * 100), 0));

            // Does not allow turning to the side, only front and back.
            Vector3 currentCameraRotation = _transform.eulerAngles;
            currentCameraRotation.z = 0;
            _transform.eulerAngles = currentCameraRotation;

            FireEvent(OnRotationWasUpdated);
            EnforceLimits();
            yield return null;
        }
	}
	
	private IEnumerator UseGyro()
	{	
		Quaternion rotationBase;
		Quaternion rotationFix;
		// The orientation is read once, when the loop starts, so a later change of orientation
		// keeps the earlier pair.
		if(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight){
			rotationBase = new Quaternion(0.5f, 0.5f, -0.5f, 0.5f);
			rotationFix = new Quaternion(0, 0, 0.7f, 0.7f);
		}else{
			rotationBase = new Quaternion(0, 0.7f, -0.7f, 0);
			rotationFix = new Quaternion(0, 0, 1f, 0);
		}
		
	    while(true) {
	        _transform.localRotation = Quaternion.Slerp(_transform.localRotation, rotationBase * 
	        				Input.gyro.attitude * rotationFix, Time.deltaTime * smoothingAmount);
			FireEvent(OnRotationWasUpdated);
			EnforceLimits();
			yield return null;
        }
	}
	
	private IEnumerator UseCompass()
	{
		Compass compass = Input.compass;
		compass.enabled = true;

		float tiltTarget = 0;
		while(true ) {
			Vector3 currentAcceleration = Input.acceleration;
			// Keeping the vector at most unit length keeps the tilt target within plus or minus 90
			// degrees.
			if (currentAcceleration.magnitude > 1.0f) currentAcceleration.Normalize();
			
			// For example, z = -1 gives a target of 90; the lerp eases toward it at deltaTime
			// times 3.
			tiltTarget = Mathf.Lerp( tiltTarget, -currentAcceleration.z * 90.0f, Time.deltaTime * 3f );
			
			_transform.localRotation = Quaternion.Lerp(_transform.localRotation, Quaternion.Euler(new Vector3(tiltTarget, compass.magneticHeading, 0)), Time.deltaTime * smoothingAmount);
			FireEvent(OnRotationWasUpdated);
			EnforceLimits();
			yield return null;
		}
	}
	
	// Stops the camera from being able to view *through* an object such as the horizon.
	private void EnforceLimits()
	{
				// Limit rotations
		Vector3 targetCameraEulerAngles = _transform.eulerAngles;
		// eulerAngles.x is in [0, 360). With maxVerticalTilt 80, 85 becomes 80 and 275 becomes
		// 280; values from 90 to 270 are left as they are.
		if(targetCameraEulerAngles.x < 90){
			if(targetCameraEulerAngles.x > maxVerticalTilt){
				targetCameraEulerAngles.x = maxVerticalTilt;
			}	
		}else if(targetCameraEulerAngles.x > 270){
			if(targetCameraEulerAngles.x < 360 - maxVerticalTilt){
				targetCameraEulerAngles.x = 360 - maxVerticalTilt;
			}
		}
		
		
		_transform.eulerAngles = targetCameraEulerAngles;
	}
	
	private void FireEvent(System.Action action ) {
	    if( action != null )
	        action();
	}
}

/*
 * Tracks how far this transform has turned in one chosen direction toward a target angle, and
 * reports that progress as a fraction from 0 to 1. LookFor resets progress and subscribes Monitor
 * to the camera's rotation-updated event. Each update adds the angle turned, signed by whether it
 * moved the requested way, then clamps the total and publishes the fraction. Reaching the full
 * angle raises OnTargetAngleReached and unsubscribes; CancelLookFor or disabling also
 * unsubscribes.
 */
using System;
using UnityEngine;

public class RotationMonitor : MonoBehaviour {
	public event Action OnTargetAngleReached;
	public event Action OnPercentUpdated;
	
	public PhysicalCamera physicalCamera;
	public float percentage;
	
	private float progress;
	private float targetAngle;
	private float deltaAngle;
	
	private Vector3 currentPoint;
	private Vector3 previousPoint;
	private float minimumAngle=1f;
	private float xDiff;
	private float yDiff;
	
	Transform _transform;
	Vector3 previousForward;
	RotationDirection direction;
	
	void Awake () {
		_transform = transform;
	}
	
	void OnDisable () {
		physicalCamera.OnRotationWasUpdated-= Monitor;
	}
	
	public void LookFor (float targetAngle, RotationDirection direction) {
		this.targetAngle = targetAngle;
		this.direction = direction;
		percentage = 0f;
		progress = 0f;
		
		previousForward = _transform.forward;
		physicalCamera.OnRotationWasUpdated += Monitor;
	}
	
	public void CancelLookFor () {
		physicalCamera.OnRotationWasUpdated-= Monitor;
	}
	
	void Monitor () {
		deltaAngle = Vector3.Angle(_transform.forward, previousForward);
		// Both forward directions become points one unit ahead in the current local frame, so
		// their x and y differences separate horizontal from vertical turning.
		currentPoint = _transform.InverseTransformPoint(_transform.position+_transform.forward);
		previousPoint = _transform.InverseTransformPoint(_transform.position+previousForward);
		
		xDiff = Mathf.Abs(currentPoint.x-previousPoint.x);
		yDiff = Mathf.Abs(currentPoint.y-previousPoint.y);
		
		if (xDiff < minimumAngle && yDiff < minimumAngle) {
		}
		
		switch(direction) {
		case RotationDirection.Left:
			// Only turns mostly along the chosen axis count, and turning back subtracts: under
			// Left, turning 5 degrees left and then 2 right leaves 3.
			if (xDiff > yDiff) {
				progress += deltaAngle*Mathf.Sign(previousPoint.x-currentPoint.x);
			}
			break;
		case RotationDirection.Right:
			if (xDiff > yDiff) {
				progress += deltaAngle*Mathf.Sign(currentPoint.x-previousPoint.x);
			}
			break;
		case RotationDirection.Up:
			if (yDiff > xDiff) {
				progress += deltaAngle*Mathf.Sign(currentPoint.y-previousPoint.y);
			}
			break;
		case RotationDirection.Down:
			if (yDiff > xDiff) {
				progress += deltaAngle*Mathf.Sign(previousPoint.y-currentPoint.y);
			}
			break;
		}
		
		// With a target of 90, a progress of 45 gives 0.5, and any overshoot still gives exactly
		// 1.
		progress = Mathf.Clamp(progress, 0, targetAngle);
		percentage = progress/(targetAngle);
		FireEvent(OnPercentUpdated);
		if (percentage == 1) {
			FireEvent(OnTargetAngleReached);
			physicalCamera.OnRotationWasUpdated -= Monitor;
		}
		
		// Saved last, so the next update measures only the newest increment.
		previousForward	= _transform.forward;
	}
	
	void FireEvent (Action action) {
		if (action != null) {
			action();
		}
	}
}

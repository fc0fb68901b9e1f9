/*
 * Makes this object follow the target's local yaw while keeping its own starting tilt and roll,
 * easing toward it every frame so it trails slightly behind.
 */
using UnityEngine;
using System.Collections;

public class Dance_RotateDress : MonoBehaviour
{
	public Transform targetTransform;
	
	private Transform _transform;
	private Vector3 _startRotation;
	
	void Awake()
	{
		_transform = transform;
		
		_startRotation = _transform.localEulerAngles;
		
		StartCoroutine("MatchRotation");
	}

	IEnumerator MatchRotation()
	{
		while (true)
		{
			Vector3 targetRotation = new Vector3(_startRotation.x, targetTransform.localEulerAngles.y, _startRotation.z);
			
			_transform.localRotation = Quaternion.Lerp(_transform.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime * 5);
			
			yield return null;
		}
	}
}

/*
 * Keeps the object directly under rootJoint horizontally while holding the height it had in Awake,
 * updating once per frame in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FakeProjectorShadow : MonoBehaviour
{
    public Transform rootJoint;
    public bool trackOnAwake = true;

    private float initialY;
    private Transform _transform;

    private void Awake() {
        _transform = transform;
        initialY = _transform.position.y;
        if(trackOnAwake) {
            // Started by name because StopCoroutine with a string only stops coroutines that were
            // started with that string.
            StartCoroutine("Track");
        }
    }

    public void StartTrack() {
        StartCoroutine("Track");
    }

    public void StopTracking() {
        StopCoroutine("Track");
    }

    private IEnumerator Track() {
        while(true) {
            _transform.position = new Vector3(rootJoint.position.x, initialY, rootJoint.position.z);
            yield return null;
        }
    }
}

/*
 * Moves its transform between the local pose it starts with and named CameraNode poses. TruckIn
 * looks up a node by name, stores it in _node, and runs a coroutine that eases from the start pose
 * to the node's pose over inTime, then raises TruckInComplete. TruckOut eases from the node's
 * location back to the start pose over outTime, raises TruckOutComplete and clears _node. Each
 * node supplies its own curves unless it asks for the global ones or lacks its own. A static
 * instance exposes isTrucking, and Kill stops any move and can snap the transform back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CameraDolly : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, where a second CameraDolly throws; OnDestroy clears it so a later scene can
    /// register a new one.
    /// </summary>
    private static CameraDolly instance;
    public Action<string> TruckInComplete;
    public Action<string> TruckOutComplete;
    
    public CameraNode[] nodes;
    private CameraNode _node;
    private Vector3 _startPosition;
    private Quaternion _startRotation;
    private Transform _transform;
    private bool _animating;

    public AnimationCurve globalInCurve;
    public AnimationCurve globalOutCurve;

    public static bool isTrucking {
        get {
            return instance != null && instance.isAnimating;
        }
    }

    public bool hasNode {
        get {
            return _node != null;
        }
    }

    /// <summary>
    /// Reads from the current node, so this needs _node to be set, as it is during a truck.
    /// </summary>
    public float inTime {
        get {
            return _node.inTime;
        }
    }

    public float outTime {
        get {
            return _node.outTime;
        }
    }

    public bool isAnimating {
        get {
            return _animating;
        }
    }

    public AnimationCurve inCurve {
        get {
            if (_node == null) {
                Debug.Log("NULL NODE! NO CURVE!");
                return new AnimationCurve();
            }
            // Uses globalInCurve when the node sets useGlobalCurves or has no inCurve of its own.
            return (_node.useGlobalCurves || _node.inCurve == null) ? globalInCurve : _node.inCurve;
        }
    }

    public AnimationCurve outCurve {
        get {
            if (_node == null) {
                Debug.Log("NULL NODE! NO CURVE!");
                return new AnimationCurve();
            }
            return (_node.useGlobalCurves || _node.outCurve == null) ? globalOutCurve : _node.outCurve;
        }
    }

    private void Awake() {
        if(instance) {
            throw new Exception("This is a singleton. There should only be one instance.");
        }
        instance = this;
        _transform = transform;
        // The local pose recorded here is where every TruckIn starts, where every TruckOut ends,
        // and what Kill(true) restores.
        _startPosition = _transform.localPosition;
        _startRotation = _transform.localRotation;
    }

    private void OnDestroy() {
        instance = null;
    }

    public void Kill() {
        Kill(false);
    }

    /// <summary>
    /// With reset true the transform snaps back to the Awake pose; otherwise it stays wherever the
    /// interrupted move left it. Either way _node is cleared, so a TruckOut afterwards only logs a
    /// warning.
    /// </summary>
    public void Kill(bool reset) {
        StopAllCoroutines();
        if (reset) {
            _transform.localPosition = _startPosition;
            _transform.localRotation = _startRotation;
        }
        _node = null;
        _animating = false;
    }

    public void TruckIn(string id) {
        // An unknown id throws from the indexer rather than returning null.
        _node = this[id];
        if (_node != null) {
            StartCoroutine(TruckInRoutine());
        } else {
            Debug.LogWarning("Dolly node is null.");
        }
    }

    private IEnumerator TruckInRoutine() {
        _animating = true;

        // realtimeSinceStartup ignores Time.timeScale, so the move runs at the same speed while
        // game time is scaled or paused.
        float startTime = Time.realtimeSinceStartup;
        float endTime = startTime + inTime;
        // length equals inTime; when inTime is zero or negative the loop never runs and the pose
        // jumps straight to the end.
        float length = endTime - startTime;

        Vector3 sP = _startPosition;
        Vector3 eP = _node.position;
        Quaternion sR = _startRotation;
        Quaternion eR = _node.rotation;
        
        float interval;
        AnimationCurve curve;

        while ((interval = Time.realtimeSinceStartup - startTime) < length) {
            // p runs from 0 toward 1. For example, with inTime 2 and 0.5 s elapsed, p is 0.25, and
            // the curve maps that to the blend factor t.
            float p = interval / length;
            // The curve is read again every frame, so a change to the node or the global curve
            // takes effect mid-move.
            curve = inCurve;
            float t = curve.Evaluate(p);

            _transform.localPosition = Vector3.Lerp(sP, eP, t);
            _transform.localRotation = Quaternion.Lerp(sR, eR, t);

            yield return 0;
        }

        // Snaps to the exact end pose, because the last loop frame stops short of p = 1.
        _transform.localPosition = eP;
        _transform.localRotation = eR;
        _animating = false;

        if (TruckInComplete != null) {
            TruckInComplete(_node.name);
        }
    }

    public void TruckOut() {
        if (_node != null) {
            StartCoroutine(TruckOutRoutine());
        } else {
            Debug.LogWarning("Dolly node is null.");
        }
    }

    private IEnumerator TruckOutRoutine() {
        _animating = true;

        float startTime = Time.realtimeSinceStartup;
        float endTime = startTime + outTime;
        float length = endTime - startTime;

        // Starts from the local pose of the node's location transform, not from the dolly's
        // current pose.
        Vector3 sP = _node.location.localPosition;
        Vector3 eP = _startPosition;
        Quaternion sR = _node.location.localRotation;
        Quaternion eR = _startRotation;

        float interval;
        AnimationCurve curve;

        while ((interval = Time.realtimeSinceStartup - startTime) < length) {
            float p = interval / length;
            curve = outCurve;
            float t = curve.Evaluate(p);

            _transform.localPosition = Vector3.Lerp(sP, eP, t);
            _transform.localRotation = Quaternion.Lerp(sR, eR, t);

            yield return 0;
        }

        _transform.localPosition = eP;
        _transform.localRotation = eR;
        _animating = false;

        if (TruckOutComplete != null) {
            TruckOutComplete(_node.name);
        }

        // Cleared only after the callback, so TruckOutComplete handlers still see hasNode as true.
        _node = null;
    }

    /// <summary>
    /// Linear search by name: with repeated names the first match wins, and a missing name throws.
    /// </summary>
    public CameraNode this[string n] {
        get {
            for(int i = 0; i < nodes.Length; i++) {
                if(nodes[i].name == n) {
                    return nodes[i];
                }
            }
            throw new Exception("Node \"" + n + "\" was not found!!");
        }
    }

    public bool HasNode() {
        return _node != null;
    }
}

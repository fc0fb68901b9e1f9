/*
 * Drifts the camera's local position toward random targets. NewTarget picks a magnitude for each
 * axis within its min and max range, gives it a random sign, and sets a random time budget.
 * LateUpdate eases each axis toward its target at its own smoothing rate, then slerps the whole
 * position using globalSmooth. A new target is picked once the camera comes within minDistance or
 * the time budget runs out.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class OrganicCameraMovement : MonoBehaviour
{
    private Transform _transform;
    private Vector3 _origin;
    private Vector3 _target;

    public float minDistance = .01f;
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public float minZ;
    public float maxZ;
    public float xSmooth;
    public float ySmooth;
    public float zSmooth;
    public float globalSmooth = 1f;
    public float minIncrement;
    public float maxIncrement;

    private float _runningTime;
    private float _cachedTime;
    private float randIncrement;
    private float randX;
    private float randY;
    private float randZ;

    private void Awake() {
        _transform = transform;
        _origin = _transform.localPosition;
        NewTarget();
    }

    private void LateUpdate() {
        // _runningTime counts deltaTime from the last NewTarget, so with randIncrement 3 a new
        // target comes about 3 seconds later if the camera has not arrived sooner.
        if (Vector3.Distance(_transform.localPosition, _target) <= minDistance || _runningTime >  _cachedTime + randIncrement) {
            NewTarget();
        }

        Vector3 x = _transform.localPosition;
        // Mathf.Lerp clamps its factor, so once deltaTime times xSmooth reaches 1 the axis lands
        // on randX in a single frame.
        float ex = Mathf.Lerp(x.x, randX, Time.deltaTime * xSmooth);
        float ey = Mathf.Lerp(x.y, randY, Time.deltaTime * ySmooth);
        float ez = Mathf.Lerp(x.z, randZ, Time.deltaTime * zSmooth);

        _transform.localPosition = Vector3.Slerp(_transform.localPosition, new Vector3(ex, ey, ez), Time.deltaTime * globalSmooth);
        _runningTime += Time.deltaTime;
    }

    private void NewTarget() {
        _cachedTime = Time.time;
        // Starting one frame behind Time.time means the frame that picked the target does not
        // count against randIncrement.
        _runningTime = _cachedTime - Time.deltaTime;
        randIncrement = Random.Range(minIncrement, maxIncrement);
        
        // With minX 0.1 and maxX 0.3, the x target lies between 0.1 and 0.3 or between -0.3 and
        // -0.1.
        randX = Random.Range(minX, maxX) * HeadsTails();
        randY = Random.Range(minY, maxY) * HeadsTails();
        randZ = Random.Range(minZ, maxZ) * HeadsTails();

        _target = new Vector3(randX, randY, randZ);
    }

    private int HeadsTails() {
        // Integer Random.Range excludes 2, giving 0 or 1 with equal chance.
        int ht = Random.Range(0, 2);
        return ht == 0 ? -1 : 1;
    }
}

/*
 * Orbits the camera rig by mouse drag with smoothed rotation and zooms all child cameras with the
 * scroll wheel by changing field of view. After three seconds without drag or scroll it slowly
 * spins the view on its own. Each LateUpdate eases the rig toward a desired rotation built from
 * yaw _xDeg and pitch _yDeg. IsPause stops all of it, and IsRotating reports whether the last step
 * still moved.
 */
using UnityEngine;

public class MouseOrbitZoom1 : MonoBehaviour {

    [SerializeField]
    FovRange _FovRange;

    public static bool IsPause { get; set; }
    public static bool IsRotating { get; private set; }
    public Transform target;
    public float distance;
    public float xSpeed = 100.0f;
    public float ySpeed = 100.0f;

    public int yMinLimit = -90;
    public int yMaxLimit = 90;
    public int zoomRate = 40;

    public float zoomDampening = 5.0f;

    float _duration = 3.0f;

    private float _xDeg = 0.0f;
    private float _yDeg = 0.0f;

	private Quaternion _currentRotation;
	private Quaternion _desiredRotation;
	private Quaternion _rotation;
    private float _lastTime;

    Camera[] _cameras;

    void Start () {
        _cameras = GetComponentsInChildren<Camera>();
        Init();
    }
 
 	void OnEnable() {
 		Init();
    }

    /// <summary>
    /// Runs on start and on each enable. A missing target is replaced by an empty child at the
    /// rig's own position. The desired rotation is reset to the current one, so nothing moves until
    /// input arrives.
    /// </summary>
    public void Init() {
        //If there is no target, create a temporary target
        if (!target) {
            GameObject go = new GameObject("Camera Target");
            Transform tr = go.transform;
            tr.position = transform.position + (transform.forward * distance);
            tr.SetParent(transform);
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;
            tr.localScale = Vector3.one;
            target = tr;
        }

        _rotation = transform.rotation;
        _currentRotation = transform.rotation;
        _desiredRotation = transform.rotation;

        _xDeg = _desiredRotation.eulerAngles.y;
        _yDeg = _desiredRotation.eulerAngles.x;
        // Pitch is kept signed, so 350 degrees becomes -10.
        if (_yDeg > 180) _yDeg -= 360;
    }

    void LateUpdate () {
        if (IsPause) return;

        _AutoRotate();

        _Scale();

        if (Input.GetMouseButton(0)) {
            // The axis value is multiplied by speed and 0.02, so an axis value of 1 with xSpeed
            // 100 turns 2 degrees; dragging also resets the idle timer.
            _xDeg -= Input.GetAxis("Mouse X") * xSpeed * 0.02f;
            _xDeg %= 360;
            _yDeg += Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
            _yDeg = ClampAngle(_yDeg, yMinLimit, yMaxLimit);
            _desiredRotation = Quaternion.Euler(_yDeg, _xDeg, 0);
            _lastTime = Time.realtimeSinceStartup;
        }

        _currentRotation = transform.rotation;
        // Lerping by deltaTime times zoomDampening closes a fixed share of the gap per frame, e.g.
        // 0.016 × 5 = 8%.
        _rotation = Quaternion.Lerp(_currentRotation, _desiredRotation, Time.deltaTime * zoomDampening);

        IsRotating = _rotation != _currentRotation;
        transform.rotation = _rotation;
	}

    /// <summary>
    /// Wraps by at most one turn before clamping: -370 becomes -10, which lies inside the default
    /// -90 to 90 range.
    /// </summary>
    static float ClampAngle(float angle, float min, float max) {
        if (angle < -360) angle += 360;
        if (angle > 360) angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    void _AutoRotate() {
        // _lastTime starts at 0, so auto rotation can begin three seconds after startup.
        if (Time.realtimeSinceStartup - _lastTime <= _duration) return;
        // Once pitch is within 0.01 degrees of level, yaw advances 0.05 degrees per frame. Until
        // then the desired rotation eases toward level at the current yaw, and _yDeg follows it in
        // signed form.
        if (Mathf.Min(transform.localEulerAngles.x, 360 - transform.localEulerAngles.x) <= 0.01f) {
            _xDeg += 0.05f;
            _desiredRotation = Quaternion.Euler(_yDeg, _xDeg, 0);
        } else {
            _desiredRotation = Quaternion.Lerp(_desiredRotation, Quaternion.Euler(0, _xDeg, 0), Time.deltaTime);
            if (_desiredRotation.eulerAngles.x > 180) _yDeg = _desiredRotation.eulerAngles.x - 360;
            else _yDeg = _desiredRotation.eulerAngles.x;
        }
    }

    void _Scale() {
        if (_cameras == null || _FovRange == null) return;
        for (int i = 0; i < _cameras.Length; i++) {
            // A scroll value of 0.1 lowers each FOV by 3, and the result is then clamped to
            // _FovRange (50 to 100 by default).
            _cameras[i].fieldOfView += -Input.GetAxis("Mouse ScrollWheel") * 30;
            if (Input.GetAxis("Mouse ScrollWheel") != 0) _lastTime = Time.realtimeSinceStartup;
            _cameras[i].fieldOfView = Mathf.Clamp(_cameras[i].fieldOfView, _FovRange.min, _FovRange.max);
        }
    }

    [System.Serializable]
    public class FovRange
    {
        public float min = 50.0f;
        public float max = 100.0f;
    }
}

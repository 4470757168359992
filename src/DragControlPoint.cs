/*
 * Turns pointer drags on one handle into mesh edits. Each handle is tagged with a control point
 * type. Every drag step is converted into a movement in the parent DMGenerator's local x-y plane
 * and passed to that generator's matching corner or side method. Drags are ignored while
 * MeshManager reports rotation mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using com.sytelor;

public class DragControlPoint : MonoBehaviour, IDragHandler, IBeginDragHandler {
    [SerializeField]
    DMGenerator.ControlPointType _controlPointType;
    DMGenerator _dmGenerator;
    Transform _dmTransform;
    Vector3 _offsetInWorldSpace, _targetPosInScreenSpace;
    Vector3 _lastTargetPosition = Vector3.zero;

    void Start() {
        if (_dmGenerator == null) {
            _dmGenerator = GetComponentInParent<DMGenerator>();
            _dmTransform = _dmGenerator.transform;
        }
    }
    /// <summary>
    /// Records the handle's screen depth and the world offset between the handle and the pointer
    /// projected to that depth, so the handle keeps its grip point instead of snapping to the
    /// cursor.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        if (MeshManager.Instance._isRotate) return;
        Vector3 worldPos = transform.position;
        _targetPosInScreenSpace = Camera.main.WorldToScreenPoint(worldPos);
        Vector3 screenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _targetPosInScreenSpace.z);
        _offsetInWorldSpace = worldPos - Camera.main.ScreenToWorldPoint(screenSpace);
        _lastTargetPosition = worldPos;
    }
    public void OnDrag(PointerEventData eventData) {
        if (MeshManager.Instance._isRotate) return;
        // Only a single touch that is moving or held still drives the handle.
        if (TouchManager.IsSingleTouchMoved || TouchManager.IsSingleTouchStationary) {
            Vector3 screenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _targetPosInScreenSpace.z);
            Vector3 curScreenPosInWorldSpace = Camera.main.ScreenToWorldPoint(screenSpace) + _offsetInWorldSpace;
            // The delta is the new point minus the previous one, both in the generator's local
            // space, with z dropped; a last point at (1, 2, 0) and a new one at (1.5, 2, 0.3) give
            // delta (0.5, 0).
            Vector3 localDelta = _dmTransform.InverseTransformPoint(curScreenPosInWorldSpace) - _dmTransform.InverseTransformPoint(_lastTargetPosition);
            Vector2 delta = new Vector2(localDelta.x, localDelta.y);
            // Storing this position makes each OnDrag step send only the movement since the
            // previous step.
            _lastTargetPosition = curScreenPosInWorldSpace;
            switch (_controlPointType) {
                case DMGenerator.ControlPointType.TopLeft:
                    _dmGenerator.OnDragTopLeftCorner(delta); break;
                case DMGenerator.ControlPointType.TopRight:
                    _dmGenerator.OnDragTopRightCorner(delta); break;
                case DMGenerator.ControlPointType.BottomRight:
                    _dmGenerator.OnDragBottomRightCorner(delta); break;
                case DMGenerator.ControlPointType.BottomLeft:
                    _dmGenerator.OnDragBottomLeftCorner(delta); break;
                case DMGenerator.ControlPointType.Left:
                    _dmGenerator.OnDragLeftSide(delta); break;
                case DMGenerator.ControlPointType.Right:
                    _dmGenerator.OnDragRightSide(delta); break;
                case DMGenerator.ControlPointType.Up:
                    _dmGenerator.OnDragUpSide(delta); break;
                case DMGenerator.ControlPointType.Down:
                    _dmGenerator.OnDragDownSide(delta); break;
                default:
                    break;
            }
        }
    }
}

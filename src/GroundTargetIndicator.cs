/*
 * Places an arrow at the screen edge, pointing from the camera toward this object, while their XY
 * distance lies strictly between 3.5 and 12 world units, and hides it otherwise. Each frame Update
 * has TargetLocation classify the object's screen-pixel position. GetPointOnCameraBounds then
 * intersects the camera-to-object line with the right, left or top edge. The tracked object is
 * this component's own transform, and the main camera is cached once in Awake.
 */
using System;
using UnityEngine;
public class GroundTargetIndicator : MonoBehaviour
{
    public Transform arrow;
    Transform _target;
    Camera _mainCamera;
    enum Location
    {
        OutOfBoundsTopRight,
        OutOfBoundsTopLeft,
        OutOfBoundsRight,
        OutOfBoundsLeft,
        OutOfBoundsTop,
        Visible,
    }
    /// <summary>
    /// Top boundary in pixels, 95% of the screen height, read once in Awake; both the
    /// classification and the top-edge placement use it.
    /// </summary>
    float _screenHeight;
    /// <summary>
    /// At exactly 3.5 or 12 units the arrow is hidden, because Update compares with strict
    /// inequalities and measures in X and Y only.
    /// </summary>
    float _minDistanceToShow = 3.5f;
    float _maxDistanceToShow = 12f;
    void Awake()
    {
        _screenHeight = Screen.height * 0.95f;
        _target = transform;
        _mainCamera = Camera.main;
    }

    void Update()
    {

        float _distance = new Vector2(_target.position.x - _mainCamera.transform.position.x, _target.position.y - _mainCamera.transform.position.y).magnitude;
        if (_distance < _maxDistanceToShow && _distance > _minDistanceToShow)
        {
            Transform cameraTransform = _mainCamera.transform;
            var startPoint = new Vector3(cameraTransform.position.x, cameraTransform.position.y, 0);
            var endPoint = new Vector3(_target.position.x, _target.position.y, 0);
            Vector3 arrowPos = GetPointOnCameraBounds(startPoint, endPoint);
            arrow.gameObject.SetActive(true);
            Debug.DrawLine(startPoint, arrowPos);
            arrow.position = arrowPos;
            // LookAt turns the arrow's forward axis toward the target. A local yaw past 180 means
            // it faces the opposite side, and the child sprite is then mirrored horizontally.
            arrow.LookAt(endPoint);
            if (arrow.localEulerAngles.y > 180)
                arrow.GetComponentInChildren<SpriteRenderer>().flipX = true;
            else
                arrow.GetComponentInChildren<SpriteRenderer>().flipX = false;
        }
        else
        {
            arrow.gameObject.SetActive(false);
        }

    }

    Vector3 GetPointOnCameraBounds(Vector3 start, Vector3 end)
    {
        float X = 0;
        float Y = 0;

        // Each action pins one coordinate on a screen edge and solves the camera-to-target line
        // for the other, writing the captured X and Y; the three actions use the right edge, the
        // left edge and the 95% top line in that order.
        Action MoveVerticly = () =>
        {
            X = ToWorldPoint(Screen.width, 0f).x;
            Y = YValueOfPointOnLine(start, end, X);
        };
        Action MoveHerizontally = () =>
        {
            X = ToWorldPoint(0, 0f).x;
            Y = YValueOfPointOnLine(start, end, X);
        };
        Action MoveHerizontallyFromTop = () =>
        {
            Y = ToWorldPoint(0, _screenHeight).y;
            X = XValueOfPointOnLine(start, end, Y);
        };
        switch (TargetLocation)
        {
            case Location.OutOfBoundsTopRight:

                var _topRightWorldPoint = ToWorldPoint(Screen.width, _screenHeight);
                var _topRightCameraBoundsPoint = new Vector3(_topRightWorldPoint.x - start.x, _topRightWorldPoint.y - start.y, 0).normalized;
                var _targetPoint = new Vector3(_target.position.x - start.x, _target.position.y - start.y, 0).normalized;

                Debug.DrawLine(_topRightCameraBoundsPoint, _topRightCameraBoundsPoint * 10f);
                Debug.DrawLine(_targetPoint, _targetPoint * 10f);
                // Both are unit directions from the camera, so a larger y means a steeper line
                // that meets the top before the right edge. Example: camera at origin, corner at
                // (8, 4.5) gives y 0.49; a target at (6, 10) gives y 0.86, so the top line is
                // used.
                if (_targetPoint.y > _topRightCameraBoundsPoint.y)
                {
                    MoveHerizontallyFromTop();
                }
                else
                {
                    MoveVerticly();
                }
                break;
            case Location.OutOfBoundsTopLeft:


                var _topLeftWorldPoint = ToWorldPoint(0, _screenHeight);
                var _topLeftCameraBoundsPoint = new Vector3(_topLeftWorldPoint.x - start.x, _topLeftWorldPoint.y - start.y, 0).normalized;
                var _target1Point = new Vector3(_target.position.x - start.x, _target.position.y - start.y, 0).normalized;
                // The left corner's direction has negative x, but the same y comparison still
                // picks the top line for steeper targets.
                if (_target1Point.y > _topLeftCameraBoundsPoint.y)
                {
                    MoveHerizontallyFromTop();
                }
                else
                {
                    MoveHerizontally();
                }



                break;
            case Location.OutOfBoundsRight:
                MoveVerticly();
                break;
            case Location.OutOfBoundsLeft:
                MoveHerizontally();
                break;
            case Location.OutOfBoundsTop:
                MoveHerizontallyFromTop();
                break;
            // Visible, which also covers any target below the screen since no bottom case exists,
            // puts the arrow on the target itself.
            default:
                X = _target.position.x;
                Y = _target.position.y;
                break;
        }
        return new Vector3(X, Y);
    }



    /// <summary>
    /// Line through (x1, y1) and (x2, y2) evaluated at x3: (0, 0) and (10, 5) at x3 = 8 give slope
    /// 0.5 and y3 = 4.
    /// </summary>
    float YValueOfPointOnLine(float x1, float y1, float x2, float y2, float x3)
    {
        float slope = (y2 - y1) / (x2 - x1);
        float y3 = (slope * (x3 - x1)) + y1;
        return y3;
    }
    float YValueOfPointOnLine(Vector3 start, Vector3 end, float PointX)
    {
        return YValueOfPointOnLine(start.x, start.y, end.x, end.y, PointX);
    }
    float XValueOfPointOnLine(Vector3 start, Vector3 end, float PointY)
    {
        // Swapping x and y in every argument solves for x at a given y: (0, 0) to (10, 5) at y = 4
        // gives slope 2 and x = 8.
        return YValueOfPointOnLine(start.y, start.x, end.y, end.x, PointY);
    }
    Location TargetLocation
    {
        get
        {
            Location _viewState;
            float _xPos = ToCameraPoint(_target.position).x;
            float _yPos = ToCameraPoint(_target.position).y;
            bool _aboveScreenHeight = _yPos > _screenHeight;
            bool _rightOfScreen = _xPos > Screen.width;
            bool _leftOfScreen = _xPos < 0;
            // Corners are tested first, so a target both above and right of the screen counts as
            // the corner rather than either edge.
            if (_aboveScreenHeight && _rightOfScreen)
            {
                _viewState = Location.OutOfBoundsTopRight;
            }
            else if (_aboveScreenHeight && _leftOfScreen)
            {
                _viewState = Location.OutOfBoundsTopLeft;
            }
            else if (_rightOfScreen)
            {
                _viewState = Location.OutOfBoundsRight;
            }
            else if (_leftOfScreen)
            {
                _viewState = Location.OutOfBoundsLeft;
            }
            else if (_aboveScreenHeight)
            {
                _viewState = Location.OutOfBoundsTop;
            }
            else
            {
                _viewState = Location.Visible;
            }
            return _viewState;
        }
    }


    #region Utilities
    Vector3 ToCameraPoint(Vector3 position)
    {
        return _mainCamera.WorldToScreenPoint(position);
    }
    Vector3 ToWorldPoint(Vector3 position)
    {
        return _mainCamera.ScreenToWorldPoint(position);
    }
    Vector3 ToWorldPoint(float x, float y)
    {
        return ToWorldPoint(new Vector3(x, y, 0));
    }
    #endregion
}

/*
 * Moves the player with an on-screen joystick and turns the view with a touch drag. FixedUpdate
 * drives movement: Move turns joystick input into world space through the rotator, flattens it and
 * pushes the body with a force. Update drives turning: TouchControl tracks one finger that started
 * moving off the UI and passes its per-frame deltas to OnDrag, which turns the rotator around the
 * vertical axis.
 */
using ZALVALIX;
using UnityEngine;
using UnityEngine.EventSystems;
public class InputManager : MonoBehaviour
{
    /// <summary>
    /// nameof gives the joystick name "Player", which both axes read.
    /// </summary>
    private const string AXIS = nameof(Player);

    public float moveSpeed = 5.0f;

    public Transform rotator;

    public float sensitivityX;

    public float sensitivityY = 0.6f;

    Vector2 currentRotation;
    public float maxYAngle = 80.0f;

    public float maxSwipeDistance = 1.0f;

    public float minSwipeDistance = 0.01f;

    public float rotateDampen = .1f;

    private float turnMinimumDistance = 1.0f;

    private void Start()
    {
    }

    private void Update()
    {
        Rotate();
    }

    void Rotate()
    {
        TouchControl();
    }

    Vector3 lastPos;

    bool isMouseDown;

    Vector3 movedPosition;

    Rigidbody _Body;

    /// <summary>
    /// The Rigidbody is fetched on first use and then cached.
    /// </summary>
    Rigidbody Body => _Body ?? (_Body = GetComponent<Rigidbody>());

    void Move()
    {      
        Vector3 moveInput = new Vector3(UltimateJoystick.GetHorizontalAxis(AXIS), 0, UltimateJoystick.GetVerticalAxis(AXIS));

        if (moveInput == Vector3.zero)
        {
            // Horizontal velocity is set to zero each physics step while gravity's y is kept, so
            // the player stops when input stops.
            Body.velocity = Vector3.zero.set(null, Body.velocity.y);
            return;
        }

        // The rotator's facing turns stick input into world space, so pushing the stick up moves
        // the player where the view points.
        moveDir = rotator.TransformDirection(moveInput).normalized;

        Body.velocity = Vector3.zero.set(null, Body.velocity.y);

        // The force is applied each physics step after zeroing velocity, so the speed depends on
        // moveSpeed, not on past frames or the frame rate.
        Body.AddForce(moveDir.set(null, 0) * moveSpeed);
    }

    private void FixedUpdate()
    {
        Move();
    }

    float lastDirX;
    float lastDirY;

    Vector3 moveDir;

    void MouseControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isMouseDown = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
        }

        if (Bool.IsPointerOverUIObject(EventSystem.current) || !isMouseDown) return;

        currentRotation.x += Input.GetAxis("Mouse X") * sensitivityX;
        currentRotation.y = Mathf.Clamp(currentRotation.y, -maxYAngle, maxYAngle);
        rotator.rotation = Quaternion.Euler(currentRotation.y, currentRotation.x, 0);
    }

    Vector3 lastDelta;

    string moveText;

    void OnPointerUp()
    {
        lastDelta = Vector3.zero;
    }

    Vector3 result;

    /// <summary>
    /// The first delta after a release only sets lastDelta. Turning starts from the next one.
    /// </summary>
    void OnDrag(Vector3 delta)
    {
        if (lastDelta != Vector3.zero)
        {
            result = delta;
            Debug.Log("ln");
            // A drag changes only yaw; the pitch in currentRotation.y stays as it is.
            currentRotation.x += delta.x * sensitivityX;
            // Each drag event moves the rotator a fixed fraction toward the target. With
            // rotateDampen 0.1 it covers 10% of the remaining angle, so it only catches up while
            // the finger keeps moving.
            rotator.rotation = Quaternion.Slerp(rotator.rotation, Quaternion.Euler(currentRotation.y, currentRotation.x, 0), rotateDampen);
        }
        lastDelta = delta;
    }

    Touch? rotateTouch;

    void TouchControl()
    {
        // Touches in any phase other than Moved or Ended are skipped by continue, so only a moving
        // touch reaches OnDrag.
        foreach (Touch i in Input.touches)
        {
            switch (i.phase)
            {
                case TouchPhase.Ended:
                    {
                        // Lifting the turning finger clears it, so another finger can take over.
                        if (rotateTouch.HasValue && i.fingerId == rotateTouch.Value.fingerId)
                        {
                            OnPointerUp();
                            lastDirY = lastDirX = 0;
                            rotateTouch = null;
                        }
                    }
                    continue;
                case TouchPhase.Moved:
                    {
                        // A finger becomes the turning finger on its first move outside the UI. If
                        // that finger then slides onto the UI, it is released and the drag state
                        // resets.
                        if (!rotateTouch.HasValue && !Bool.IsPointerOverUIObject(EventSystem.current, i.position))
                        {
                            rotateTouch = i;
                        }
                        else if (rotateTouch.HasValue && rotateTouch.Value.fingerId == i.fingerId && Bool.IsPointerOverUIObject(EventSystem.current, i.position))
                        {
                            lastDirY = lastDirX = 0;
                            OnPointerUp();
                            rotateTouch = null;
                        }
                    }
                    break;
                default:
                    continue;
            }
            if (rotateTouch.HasValue)
            {
                // Only the fingerId of the stored touch is compared; its other fields are not
                // read.
                if (i.fingerId == rotateTouch.Value.fingerId)
                {
                    OnDrag(i.deltaPosition);
                }
            }
        }
    }
}

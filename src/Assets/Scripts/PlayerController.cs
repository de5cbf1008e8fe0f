/*
 * Moves a 2D rigidbody toward the mouse's world position on each physics step, clamped to a box
 * around the origin whose size callers can set. The camera is cached in Awake and fetched again if
 * it is lost. Disabling movement zeroes velocity and skips tracking.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private float followSpeed = 18f;

    private Rigidbody2D body;
    private Camera mainCamera;
    private float playAreaWidth = 7.5f;
    private float playAreaHeight = 4.2f;
    private bool movementEnabled = true;

    private void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        mainCamera = Camera.main;
    }

    private void FixedUpdate()
    {
        if (!movementEnabled)
        {
            body.linearVelocity = Vector2.zero;
            return;
        }

        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        var screenPoint = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        var target = new Vector2(screenPoint.x, screenPoint.y);
        target = ClampToPlayArea(target);

        // The Lerp fraction is followSpeed times the step, e.g. 18 × 0.02 = 0.36, so each step
        // closes 36% of the remaining gap.
        var next = Vector2.Lerp(body.position, target, followSpeed * Time.fixedDeltaTime);
        body.MovePosition(next);
        body.linearVelocity = Vector2.zero;
    }

    public void SetBounds(float width, float height)
    {
        playAreaWidth = width;
        playAreaHeight = height;
    }

    public void SetMovementEnabled(bool enabled)
    {
        movementEnabled = enabled;
    }

    private Vector2 ClampToPlayArea(Vector2 position)
    {
        // The vertical range is asymmetric: with the default height 4.2, y spans about -2.02 to
        // 1.51.
        return new Vector2(
            Mathf.Clamp(position.x, -playAreaWidth * 0.47f, playAreaWidth * 0.47f),
            Mathf.Clamp(position.y, -playAreaHeight * 0.48f, playAreaHeight * 0.36f));
    }
}

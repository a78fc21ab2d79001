/*
 * Moves a CharacterController each physics step from the Horizontal and Vertical axes, with
 * jumping and gravity.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[System.Serializable]
public class FPSWalker : MonoBehaviour
{

    public float speed = 6.0f;
    public float jumpSpeed = 8.0f;
    public float gravity = 20.0f;

    public FPSWalker()
    {
        speed = (6.0f);
        jumpSpeed = (8.0f);
        gravity = (20.0f);
        moveDirection = Vector3.zero;
    }

    private Vector3 moveDirection = Vector3.zero;
    private bool grounded = false;

    public virtual void FixedUpdate()
    {
        // Input is read only while grounded, so in the air the horizontal velocity keeps its
        // takeoff value; gravity takes 20 * 0.02 = 0.4 off the vertical speed for each 0.02 s
        // step.
        if (grounded)
        {
            // We are grounded, so recalculate movedirection directly from axes
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;


            if (Input.GetButton("Jump"))
                moveDirection.y = jumpSpeed;
        }

        // Apply gravity
        moveDirection.y = moveDirection.y - (gravity * Time.deltaTime);

        // Move the controller
        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        CollisionFlags flags = controller.Move(moveDirection * Time.deltaTime);
        // The grounded value for the next step comes from this move's collision flags; it starts
        // false, so steps only apply gravity until the controller touches something below.
        grounded = (flags & CollisionFlags.CollidedBelow) != 0;


    }
}

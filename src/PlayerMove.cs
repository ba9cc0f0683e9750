/*
 * Moves the player through a CharacterController from the input axes relative to its facing, with
 * a jump when grounded and a downward gravity term. It then turns the body with mouse X and
 * pitches the assigned camera with mouse Y.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float CamX, CamY;
    [SerializeField] private Transform cam;
    private Vector3 v3Rotate = Vector3.zero; 
    public float speed = 6.0F;
    public float jumpSpeed = 8.0F;
    public float gravity = 20.0F;
    private Vector3 moveDirection = Vector3.zero;

    //LookAround
    float sensitivityX = 5;
    float sensitivityY = 5;
    float min = -80, max = 50;
    float rotateSpeed = 60;

    void Start()
    {
        transform.localEulerAngles = v3Rotate;
    }
    void Update()
    {
        CharacterController PlayerCollider = GetComponent<CharacterController>();

        moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // TransformDirection makes forward input follow the player's current yaw.
        moveDirection = transform.TransformDirection(moveDirection);
        moveDirection *= speed;
        if (PlayerCollider.isGrounded && Input.GetButton("Jump"))
        {
            moveDirection.y += 72f;
        }
        moveDirection.y -= gravity * Time.deltaTime;
        PlayerCollider.Move(moveDirection * Time.deltaTime);


        CameraUpdate();
    }
    private void CameraUpdate()
    {
        if (cam != null)
        {
            CamX = Input.GetAxis("Mouse X") * sensitivityX;
            CamY = Input.GetAxis("Mouse Y") * -sensitivityY;

            v3Rotate.x += Input.GetAxis("Mouse Y") * rotateSpeed * -2 * Time.deltaTime;
            // Pitch builds up across frames and is clamped to the range -80 to 50 degrees, so the
            // camera cannot flip over. Yaw instead rotates the whole body, with each frame's turn
            // capped at 40 degrees.
            v3Rotate.x = Mathf.Clamp(v3Rotate.x, min, max);

            cam.transform.localEulerAngles = v3Rotate;
            float turn = Mathf.Clamp(CamX, -40, 40);
            transform.Rotate(0, turn, 0);
        }
    }
}

/*
 * Moves and turns a CharacterController from raw horizontal and vertical input each frame, unless
 * canMove has been cleared, as PlayerHealth does on death.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private CharacterController characterController;

    public float walkSpeed = 5;

    public float rotationSpeed = 3;

    public bool canMove = true;
    
    public Quaternion rotation;

    void Awake()
    {
        characterController = GetComponent<CharacterController>();
    }

    void Start()
    {

    }

    void Update()
    {
        var horizontal = Input.GetAxisRaw("Horizontal");
        var vertical = Input.GetAxisRaw("Vertical");
        
        // Normalizing keeps diagonal movement at the same speed as straight movement; key input of
        // (1,1) becomes about (0.71,0.71).
        Vector3 direction = new Vector3(horizontal, 0, vertical).normalized;

        if (direction.magnitude >= 0.1f && canMove)
        {
            Vector3 moveDir = new Vector3(direction.x, 0f, direction.z).normalized;

            rotation = Quaternion.LookRotation(moveDir);
            // Slerp by rotationSpeed times deltaTime turns only part of the way each frame, so
            // facing eases toward the move direction; at speed 3 and 60 fps that is about 5% per
            // frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, rotationSpeed * Time.deltaTime);
            characterController.Move(moveDir * walkSpeed * Time.deltaTime);
        }
    }
}

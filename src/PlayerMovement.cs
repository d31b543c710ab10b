/*
 * Moves the object each frame with W and S along its own forward axis and with A and D sideways,
 * scaled by frame time and movementSpeed. Horizontal mouse movement yaws it about world up.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float movementSpeed = 10;
    public float lookatspeed = 5;

    void Update()
    {
        // W wins when both W and S are held.
        if (Input.GetKey("w"))
        {
            transform.position += transform.TransformDirection(Vector3.forward) * Time.deltaTime * movementSpeed;
        }
        else if (Input.GetKey("s"))
        {
            transform.position -= transform.TransformDirection(Vector3.forward) * Time.deltaTime * movementSpeed;
        }
        // Holding A and D together cancels sideways motion instead of letting one win.
        if (Input.GetKey("a") && !Input.GetKey("d"))
        {
            transform.position += transform.TransformDirection(Vector3.left) * Time.deltaTime * movementSpeed;
        }
        else if (Input.GetKey("d") && !Input.GetKey("a"))
        {
            transform.position -= transform.TransformDirection(Vector3.left) * Time.deltaTime * movementSpeed;
        }


        var x = Input.GetAxis("Mouse X") * lookatspeed;
        var y = Input.GetAxis("Mouse Y") * lookatspeed;

        transform.Rotate(0, x, 0, Space.World);      

    }
}

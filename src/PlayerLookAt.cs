/*
 * Rotates the object each frame from mouse movement: horizontal motion yaws it about world up, and
 * vertical motion pitches it about its own axis.
 */
using UnityEngine;

public class PlayerLookAt : MonoBehaviour
{

    public float speed = 5.0f;

    void Update()
    {
        var x = Input.GetAxis("Mouse X") * speed;
        var y = Input.GetAxis("Mouse Y") * speed;

        transform.Rotate(0, x, 0, Space.World);
        transform.Rotate(-y, 0, 0, Space.Self);

    }
}

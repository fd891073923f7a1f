/*
 * Moves the camera each frame from the Horizontal and Vertical axes along its right and forward
 * directions. Only the x and z parts of those directions are used, so these keys never change
 * height. The scroll wheel moves along the full forward vector and so does change height. All
 * movement is scaled by deltaTime, and the result is clamped axis by axis between lowLimit and
 * highLimit.
 */
using UnityEngine;

public class RTSCamera : MonoBehaviour
{
    public float movementSpeed;
    public float zoomSpeed;

    public Vector3 highLimit;
    public Vector3 lowLimit;

    void Update()
    {
        Vector3 nextPos = transform.position;
        nextPos.x += movementSpeed * Input.GetAxis("Horizontal") * Time.deltaTime * transform.right.x;
        nextPos.z += movementSpeed * Input.GetAxis("Horizontal") * Time.deltaTime * transform.right.z;
        nextPos.x += movementSpeed * Input.GetAxis("Vertical") * Time.deltaTime * transform.forward.x;
        nextPos.z += movementSpeed * Input.GetAxis("Vertical") * Time.deltaTime * transform.forward.z;

        nextPos += Input.GetAxis("Mouse ScrollWheel") * transform.forward * Time.deltaTime * zoomSpeed;

        nextPos.x = Mathf.Clamp(nextPos.x, lowLimit.x, highLimit.x);
        nextPos.y = Mathf.Clamp(nextPos.y, lowLimit.y, highLimit.y);
        nextPos.z = Mathf.Clamp(nextPos.z, lowLimit.z, highLimit.z);

        transform.position = nextPos;
    }
}

using UnityEngine;

/// <summary>
/// Mouse look: the body turns on yaw and the camera on pitch.
/// </summary>
public class CamControl : MonoBehaviour
{
    private float xRotate, yRotate, yaw, pitch;
    public float speedH = 5.0f;
    public float speedV = 5.0f;
    private Transform cam;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("Main Camera").transform;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        pitch = cam.eulerAngles.x;
        yaw = transform.eulerAngles.y;
        // Carries on from the current view; eulerAngles run from 0 to 360, the clamp from -90 to 90.
        xRotate = yaw;
        yRotate = pitch > 180 ? pitch - 360 : pitch;
    }

    // Update is called once per frame
    void Update()
    {
        xRotate += Input.GetAxis("Mouse X");
        // Clamps the camera pitch to plus or minus 90 degrees so the view cannot flip over.
        yRotate = Mathf.Min(90, Mathf.Max(-90, yRotate - Input.GetAxis("Mouse Y")));
        transform.localRotation = Quaternion.Euler(0, xRotate, 0);
        // Finds the camera by name every frame rather than using the cached cam field.
        GameObject.Find("Main Camera").transform.localRotation = Quaternion.Euler(yRotate, 0, 0);
    }
}

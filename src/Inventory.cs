/*
 * Swaps among three weapon objects with an animation. Pressing 1, 2 or 3 tips the active weapon
 * down, hides it, then shows the chosen one and tips it back up, with every stage driven by the
 * shared pitch angle.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public GameObject RewindGun, Gun2, Gun3;
    public float pitch = 0;
    GameObject activeGun;
    GameObject newActive;
    public bool activate = false, deactivate = false;

    // Start is called before the first frame update
    void Start()
    {
        activeGun = RewindGun;
    }

    // Update is called once per frame
    void Update()
    {
        // A new choice is taken only when no swap is running and pitch is back at exactly 0; the
        // final block guarantees this by snapping pitch to 0.
        if (!activate && !deactivate && pitch == 0)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                deactivate = true;
                newActive = RewindGun;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                deactivate = true;
                newActive = Gun2;
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                deactivate = true;
                newActive = Gun3;
            }
        }


        // Pitch climbs 360 degrees per second, so reaching 70 takes about 0.2 seconds. At 60 fps
        // the 6-degree steps go from 66 to 72 before the swap happens.
        if (deactivate && pitch <= 70)
        {
            pitch += 360 * Time.deltaTime;
            activeGun.transform.localEulerAngles = new Vector3(pitch, activeGun.transform.localEulerAngles.y, activeGun.transform.localEulerAngles.z);
        }

        if (pitch >= 70 && deactivate)
        {
            activeGun.SetActive(false);
            activeGun = newActive;
            deactivate = false;
            activate = true;
        }

        if (pitch >= 0 && activate)
        {
            activeGun.SetActive(true);
            pitch -= 360 * Time.deltaTime;
            activeGun.transform.localEulerAngles = new Vector3(pitch, activeGun.transform.localEulerAngles.y, activeGun.transform.localEulerAngles.z);
        }

        if (pitch <= 0 && activate)
        {
            activate = false;
            pitch = 0;
            activeGun.transform.localEulerAngles = new Vector3(pitch, activeGun.transform.localEulerAngles.y, activeGun.transform.localEulerAngles.z);
            newActive = null;
        }
    }
}

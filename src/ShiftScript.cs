/*
 * Lets the player take over a rigidbody the camera points at. A primary press casts a ray and, on
 * a hit, saves the camera pose and sets isShift. On the next physics step the Player's movement
 * and look are turned off and its body is frozen. The camera is then moved onto the target and
 * parented to it, and the target gets its own PlayerMovement and CamControl. The secondary button
 * clears isShift, and the following physics step undoes all of this.
 */
using UnityEngine;

public class ShiftScript : MonoBehaviour
{
    private bool isShift = false;
    Rigidbody rwndObj;
    Transform cam;
    public GameObject camGive;
    private Vector3 originalP;
    private Quaternion originalR;
    EventTrigger eventTrigger;
    public Animator anim;
    /// <summary>
    /// Stays true while control sits with the Player, so each handover in FixedUpdate runs once
    /// rather than on every step.
    /// </summary>
    bool release = true;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("Main Camera").transform;
        eventTrigger = GetComponent<EventTrigger>();
    }

    void getRB()
    {
        RaycastHit rayhit;
        Physics.Raycast(cam.position, cam.forward, out rayhit);

        if (rayhit.rigidbody != null)
        {
            anim.Play("Recoil");
            rwndObj = rayhit.rigidbody;
            Debug.Log(rayhit.transform.name);
            originalP = cam.position;
            originalR = cam.rotation;
            isShift = true;
        }
        else
        {
            eventTrigger.OnMiss();
            rwndObj = null;
        }
    }
    void Update()
    {
        if (Input.GetButtonDown("Fire1") && !isShift)
        {
            getRB();
        }

        if (Input.GetButtonDown("Fire2"))
        {
            isShift = false;
        }

        Debug.DrawRay(cam.position, cam.forward * 10, Color.green);
    }

    void FixedUpdate()
    {
        if (isShift && release)
        {
            release = false;
            GameObject.Find("Player").GetComponent<PlayerMovement>().enabled = false;
            GameObject.Find("Player").GetComponent<CamControl>().enabled = false;
            GameObject.Find("Player").GetComponent<Rigidbody>().isKinematic = true;
            cam.position = rwndObj.position;
            cam.SetParent(rwndObj.transform);
            rwndObj.transform.gameObject.AddComponent<PlayerMovement>();
            // The added CamControl's Start reads the camera's current angles, so the view carries
            // on from where it was pointing.
            rwndObj.transform.gameObject.AddComponent<CamControl>();
        }

        if(!isShift && !release)
        {
            Destroy(rwndObj.transform.GetComponent<PlayerMovement>());
            Destroy(rwndObj.transform.GetComponent<CamControl>());
            cam.SetParent(GameObject.Find("Player").transform);
            GameObject.Find("Player").GetComponent<Rigidbody>().isKinematic = false;
            GameObject.Find("Player").GetComponent<PlayerMovement>().enabled = true;
            GameObject.Find("Player").GetComponent<CamControl>().enabled = true;
            // Restores the world pose saved at the hit, after the camera is reparented, so it
            // returns to exactly where the shift began.
            cam.position = originalP;
            cam.rotation = originalR;
            release = true;

        }
    }
}

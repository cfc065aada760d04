/*
 * Turns gravity toward whatever surface the camera points at. Every frame the stored vector is
 * written into Physics.gravity. A primary press that hits anything replaces that vector with the
 * surface normal scaled by -9.8.
 */
using UnityEngine;

public class gravityGun : MonoBehaviour
{
    private float totRot = 0f;
    private Rigidbody rwndObj;
    private Transform cam;

    private Vector3 gravity;
    private Quaternion originalR;
    private Vector3 originalP;
    EventTrigger eventTrigger;
    Transform Player;

    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("Main Camera").transform;
        eventTrigger = GetComponent<EventTrigger>();
        gravity = Physics.gravity;
        gravity.x = 0;
        // Starting gravity is straight down at 9.8, replacing the value copied from
        // Physics.gravity above.
        gravity.y = -9.8f;
        gravity.z = 0;
        Player = GameObject.Find("Player").transform;
    }

    void getRB()
    {
        RaycastHit rayhit;
        Physics.Raycast(cam.position, cam.forward, out rayhit);

        if (rayhit.rigidbody != null)
        {
            rwndObj = rayhit.rigidbody;
            anim.Play("Recoil");
        }
        else
        {
            eventTrigger.OnMiss();
            rwndObj = null;
        }
    }

    void Update()
    {
        Physics.gravity = gravity;

        if (Input.GetButtonDown("Fire1"))
        {
            getRB();
            RaycastHit rayhit;
            // Did we hit something?
            Physics.Raycast(cam.position, cam.forward, out rayhit);

            if (rayhit.transform != null)
            {
                // A wall whose normal is (1, 0, 0) gives (-9.8, 0, 0), which pulls everything
                // toward that wall; a miss leaves gravity unchanged.
                gravity = rayhit.normal * -9.8f;
            }
        }
    }
}

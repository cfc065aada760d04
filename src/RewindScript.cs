/*
 * Records a rigidbody's motion and plays it back in reverse. The first primary press casts a ray
 * from the camera; on a rigidbody hit, a PointInTime snapshot is stored every physics step. The
 * next press starts the rewind, which restores one snapshot per step until the list is empty. The
 * secondary button drops the target and the recording, and EventTrigger is told of each hit, miss,
 * rewind and rewind end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a rigidbody's position, rotation, linear velocity and angular velocity for one physics
/// step.
/// </summary>
public class PointInTime
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 velocity;
    public Vector3 aVel;

    public PointInTime(Vector3 _position, Quaternion _rotation, Vector3 _velocity, Vector3 _aVel)
    {
        this.position = _position;
        this.rotation = _rotation;
        this.velocity = _velocity;
        this.aVel = _aVel;
    }
}

public class RewindScript : MonoBehaviour
{
    /// <summary>
    /// Not read; recording length has no cap.
    /// </summary>
    public float recordTime = 5f;

    List<PointInTime> pointsInTime;

    bool recording = false, isRewinding = false;

    Rigidbody rwndObj;
    Transform cam;
    EventTrigger eventTrigger;
    public Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        pointsInTime = new List<PointInTime>();
        cam = GameObject.Find("Main Camera").transform;
        eventTrigger = GetComponent<EventTrigger>();
    }

    void getRB()
    {
        RaycastHit rayhit;
        // The bool result is not used; a hit counts only when the hit carries a rigidbody.
        Physics.Raycast(cam.position, cam.forward, out rayhit);

        if(rayhit.rigidbody != null)
        {
            rwndObj = rayhit.rigidbody;
            recording = true;
            anim.Play("Recoil");
            eventTrigger.OnRecord();
            Debug.Log(rayhit.transform.name);
        }
        else
        {
            eventTrigger.OnMiss();
            rwndObj = null;
        }
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {

            if (recording && !isRewinding)
            {
                recording = false;
                eventTrigger.OnRewind();
                StartRewind();

            }
            else
            {
                // An idle press picks a target and empties the old recording; a press during a
                // rewind only shakes the camera through OnMiss.
                if (!isRewinding && !recording)
                {
                    getRB();
                    pointsInTime.Clear();
                }
                else
                {
                    eventTrigger.OnMiss();
                }
            }

        }

        if (Input.GetButtonDown("Fire2"))
        {
            if (rwndObj != null)
            {
                recording = false;
                pointsInTime.Clear();
                StopRewind();
            }
        }

        Debug.DrawRay(cam.position, cam.forward * 10, Color.green);
    }

    void FixedUpdate()
    {
        if (recording)
        {
            // The newest snapshot goes to index 0, and Rewind also reads index 0, so playback
            // walks back from the latest state to the first.
            pointsInTime.Insert(0, new PointInTime(rwndObj.transform.position, rwndObj.transform.rotation, rwndObj.velocity, rwndObj.angularVelocity));
        }

        if (isRewinding)
        {
            Rewind();
        }
    }

    void Rewind()
    {
        if (pointsInTime.Count > 0)
        {

            PointInTime point = pointsInTime[0];
            rwndObj.transform.position = point.position;
            rwndObj.transform.rotation = point.rotation;
            rwndObj.velocity = point.velocity;
            rwndObj.angularVelocity = point.aVel;
            pointsInTime.RemoveAt(0);
        }
        else
        {
            eventTrigger.OnRewindEnd();
            StopRewind();
        }
    }

    void StartRewind()
    {
        anim.Play("Recoil");
        isRewinding = true;
    }

    void StopRewind()
    {
        isRewinding = false;
        rwndObj = null;
    }
}

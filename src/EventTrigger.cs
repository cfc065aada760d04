/*
 * Gives player feedback for the tool scripts. A miss shakes the camera, record and rewind states
 * are sent as events to every VisualEffect the VFX manager returns, and a battery transform spins
 * continuously. The isRecord and isRewind flags are set by OnRecord, OnRewind and OnRewindEnd, and
 * they decide whether the secondary button cancels the effects or only shakes the camera.
 */
using UnityEngine;

public class EventTrigger : MonoBehaviour {
    public Transform camTransform;
    public Transform battery;
    public Vector3 newRot;
    private Vector3 originalPos;
    private bool isRecord = false;
    private bool isRewind = false;
    private bool shake = false;
    public float shakeDuration = 0.4f;
    public float shakeDurationO = 0.4f;
    public float shakeAmount = 0.02f;
    public float decreaseFactor = 1.0f;
    private float pitch = 0;

    void OnEnable() {
        // The camera's local position at enable time is the rest pose that every shake offsets
        // from and returns to.
        originalPos = camTransform.localPosition;
    }

    public void OnMiss()
    {
        shake = true;
    }

    public void OnRecord()
    {
        shake = false;
        UnityEngine.Experimental.VFX.VisualEffect[] vfxes = UnityEngine.Experimental.VFX.VFXManager.GetComponents();

        foreach (UnityEngine.Experimental.VFX.VisualEffect vfx in vfxes)
        {
            vfx.SendEvent("Record");
        }

        isRecord = true;
    }

    public void OnRewind()
    {
        shake = false;
        UnityEngine.Experimental.VFX.VisualEffect[] vfxes = UnityEngine.Experimental.VFX.VFXManager.GetComponents();

        foreach (UnityEngine.Experimental.VFX.VisualEffect vfx in vfxes)
        {
            vfx.SendEvent("Stop");
        }

        isRewind = true;
        isRecord = false;
    }

    public void OnRewindEnd()
    {
        isRewind = false;
    }

    void Update() {

        // Turns the battery 180 degrees per second about its x axis, taking its other two angles
        // from this object.
        pitch += 180 * Time.deltaTime;
        battery.localEulerAngles = new Vector3(pitch, transform.localEulerAngles.y, transform.localEulerAngles.z);

        if (Input.GetButtonDown("Fire2"))
        {
            if (isRecord || isRewind)
            {
                UnityEngine.Experimental.VFX.VisualEffect[] vfxes = UnityEngine.Experimental.VFX.VFXManager.GetComponents();

                foreach (UnityEngine.Experimental.VFX.VisualEffect vfx in vfxes)
                {
                    vfx.SendEvent("Cancel");
                }

                isRewind = false;
                isRecord = false;
            }
            else
            {
                shake = true;
            }
        }

        // Each shaking frame jitters the camera inside a sphere of radius shakeAmount. With 0.4
        // seconds and decreaseFactor 1, that lasts about 24 frames at 60 fps, after which the
        // duration is reloaded from shakeDurationO and the camera snaps back.
        if (shakeDuration > 0 && shake) {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
            shake = true;
        }
        else if (shakeDuration <= 0 || !shake) {
            shakeDuration = shakeDurationO;
            camTransform.localPosition = originalPos;
            shake = false;
        }

    }
}

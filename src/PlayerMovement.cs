/*
 * Pushes the rigidbody along its own x and z axes from the movement input and keeps the Player
 * Holder object upright against the current gravity direction.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxisRaw("Vertical") != 0 || Input.GetAxisRaw("Horizontal") != 0)
            GetComponent<Rigidbody>().AddRelativeForce(Input.GetAxisRaw("Horizontal") * 100 * Time.deltaTime, 0, Input.GetAxisRaw("Vertical") * Time.deltaTime * 100);
        GameObject.Find("Player Holder").transform.up = -Physics.gravity.normalized;
        GameObject.Find("Player Holder").transform.rotation = Quaternion.LookRotation(-Physics.gravity, GameObject.Find("Player Holder").transform.up);
        // The quarter turn about local x moves the up axis onto the forward axis, which
        // LookRotation aimed against gravity.
        GameObject.Find("Player Holder").transform.Rotate(Vector3.right, 90f);
    }
}

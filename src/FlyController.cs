/*
 * Moves the object in free flight: Vertical and Horizontal move along dirObject's forward and
 * right, UpDown moves along world up, and Turn spins the object about world up. Awake caches the
 * CharacterController that Update needs.
 */
using UnityEngine;

public class FlyController : MonoBehaviour
{
    public Transform dirObject;
    public float speed;
    public float rotSpeed;
    CharacterController charControl;

    void Awake()
    {
        charControl = GetComponent<CharacterController>();

    }
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        Vector3 dir = Vector3.zero;

        dir += Input.GetAxis("Vertical")*dirObject.forward;
        dir += Input.GetAxis("Horizontal") * dirObject.right;
        dir += Input.GetAxis("UpDown") * Vector3.up;

        transform.RotateAround(Vector3.up, Input.GetAxis("Turn")*rotSpeed*Time.deltaTime);
        // Skips Move when the combined input is negligible.
        if (dir.magnitude > 0.01f)
        {
            dir *= speed * Time.deltaTime;
            charControl.Move(dir);
        }
	}
}

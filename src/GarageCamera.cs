/*
 * Drifts the camera sideways while aiming one unit above the target, roughly circling the
 * displayed car.
 */
using UnityEngine;

public class GarageCamera : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.Translate(Vector3.left * Time.deltaTime * 0.5f);
		transform.LookAt(target.position + Vector3.up * 1.0f);
	}
}

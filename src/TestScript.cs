/*
 * Inspector fields for three objects, a collider, rigidbody, bounds and rotation.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	public GameObject ref1;
	public GameObject ref2;
	public GameObject ref3;
	public Collider col1;
	public Rigidbody rigid;
	public Bounds bounds;
	public Quaternion quat;
}

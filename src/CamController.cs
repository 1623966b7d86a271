using UnityEngine;

/// <summary>
/// Orbits the camera around Target from mouse movement and scroll input, recomputing the pose from
/// scratch every frame.
/// </summary>
public class CamController : MonoBehaviour
{
	public Transform Target;
	public float MoveSpeed = 0.5f;
	public Vector2 Speed = new Vector2(1, 1);
	public float ZoomRate = 1f;

    void Start()
    {
    }
	void Update()
	{
		var zoom = 0f;
		var rotationY = 0f;
		var rotationX = 0f;

		if (!Target) return;
		if (!Input.GetMouseButton(0)) //to not rotate with inventory
		{
			rotationY = Input.GetAxis("Mouse X") * Speed.x * 0.02f;
			rotationX = -Input.GetAxis("Mouse Y") * Speed.y * 0.02f;
		}

		zoom += -Input.GetAxis("Mouse ScrollWheel") * ZoomRate * Mathf.Abs(zoom);

		// The rotation is built only from this frame's mouse delta scaled by 0.02, so it does not
		// add to the previous frame's orientation.
		var rotation = Quaternion.Euler(rotationX, rotationY, 0);

		// Places the camera zoom units behind Target along the rotated forward axis; with zoom 0
		// it sits exactly on Target.
		var point = rotation * new Vector3(0, 0, -zoom) + Target.position;

		transform.rotation = rotation;
		transform.position = point;
	}
}

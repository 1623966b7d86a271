using UnityEngine;

/// <summary>
/// Orbits the camera around Target from mouse movement and scroll input, adding each frame's input
/// to the angles and distance kept from the frames before.
/// </summary>
public class CamController : MonoBehaviour
{
	public Transform Target;
	public float MoveSpeed = 0.5f;
	public Vector2 Speed = new Vector2(1, 1);
	public float ZoomRate = 1f;

	float _zoom;
	float _rotationY;
	float _rotationX;

    void Start()
    {
        // The orbit starts from the camera's placed distance and angles.
        if (!Target) return;
        _zoom = Vector3.Distance(transform.position, Target.position);
        _rotationX = transform.eulerAngles.x;
        _rotationY = transform.eulerAngles.y;
    }
	void Update()
	{
		if (!Target) return;
		if (!Input.GetMouseButton(0)) //to not rotate with inventory
		{
			_rotationY += Input.GetAxis("Mouse X") * Speed.x * 0.02f;
			_rotationX += -Input.GetAxis("Mouse Y") * Speed.y * 0.02f;
		}

		_zoom += -Input.GetAxis("Mouse ScrollWheel") * ZoomRate * Mathf.Abs(_zoom);

		// This frame's mouse delta, scaled by 0.02, adds to the angles of the frames before.
		var rotation = Quaternion.Euler(_rotationX, _rotationY, 0);

		// Places the camera _zoom units behind Target along the rotated forward axis.
		var point = rotation * new Vector3(0, 0, -_zoom) + Target.position;

		transform.rotation = rotation;
		transform.position = point;
	}
}

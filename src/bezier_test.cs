/*
 * Moves mySphere along a quadratic Bezier curve from Start through Control to End, one pass per
 * second, and draws the chord and control lines for debugging.
 */
using UnityEngine;

public class bezier_test : MonoBehaviour
{
	public Vector3 Start;
	public Vector3 End;
	public Vector3 Control;
	
	public float ControlPointX = 20;
	public float ControlPointY = 50;
	
	public float EndPointX = 50;
	
	public float StartPointX;
	public float StartPointY;
	
	public float EndPointY;
	
	private float CurveX;
	private float CurveY;
	
	private float BezierTime;
	public Transform mySphere;

	void Update()
	{
		BezierTime = BezierTime + Time.deltaTime;
		// t restarts at 0 after reaching 1, so the sphere jumps back to Start.
		if (BezierTime >= 1f) BezierTime = 0f;
		
		mySphere.transform.position = Bezier2(Start, Control, End, BezierTime);

		
		Debug.DrawLine(Start, End, Color.green);
		Debug.DrawLine(Start, Control, Color.red);
		Debug.DrawLine(End, Control, Color.red);
	}

	Vector3 Bezier2(Vector3 Start, Vector3 Control, Vector3 End, float t)
	{
		// At t = 0.5 the point is 0.25 Start + 0.5 Control + 0.25 End.
		return (1f - t) * (1f - t) * Start + 2f * t * (1f - t) * Control + t * t * End;
	}
}

/*
 * Each frame while a main camera exists, places this UI element at the screen projection of
 * WorldPosition plus PositionOffset, shifted by ScreenOffset in pixels.
 */
using UnityEngine;

public class WorldPositonLabel : MonoBehaviour
{
	public Vector3 WorldPosition;
	public Vector3 PositionOffset = Vector3.up * 2f;
	public Vector3 ScreenOffset = new Vector3(0f, 50f, 0f);
	public CanvasGroup LabelCanvas;
	public int Priority;

	// Update is called once per frame
	public void Update ()
	{
		if (Camera.main != null)
		{
			transform.position = Camera.main.WorldToScreenPoint(WorldPosition + PositionOffset) + ScreenOffset;

			Vector3 dir = WorldPosition + PositionOffset - Camera.main.transform.position;

			if (LabelCanvas != null)
			{
				// An angle over 90 degrees means the point is behind the camera, where the
				// projection is still mirrored onto the screen, so the label is hidden and stops
				// taking input.
				if (Vector3.Angle(dir, Camera.main.transform.forward) > 90.0f)
				{
					LabelCanvas.alpha = 0.0f;
					LabelCanvas.interactable = false;
					LabelCanvas.blocksRaycasts = false;
				}
				else
				{
					LabelCanvas.alpha = 1.0f;
					LabelCanvas.interactable = true;
					LabelCanvas.blocksRaycasts = true;
				}
			}
		}
	}
}

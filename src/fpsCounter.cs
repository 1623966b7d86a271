using UnityEngine;

public class fpsCounter : MonoBehaviour
{
	private float lastInterval;
	private int frames = 0;
	private float fps;

	public float updateInterval = 0.5F;
	// Use this for initialization
	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	void OnGUI()
	{
		GUIStyle myStyle = new GUIStyle();
		myStyle.fontSize = 30;
		myStyle.normal.textColor = Color.white;

		// Display the fps and round to 2 decimals
		GUILayout.Label("" + fps.ToString("f2"), myStyle);
	}

	// Update is called once per frame
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
	}
}

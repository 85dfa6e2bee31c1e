using UnityEngine;

/// <summary>
/// Measures frame time from realtimeSinceStartup, so it ignores Time.timeScale.
/// </summary>
public class TimeWJ : MonoBehaviour {

	public float lastTime;
	
	// Update is called once per frame

    public static float DeltaTime;

	void Update () {
        // The first frame measures from zero, giving the whole time since startup.
        DeltaTime= Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;
    }
}

/*
 * Draws a minimap. It picks the sprite and scale for the current scene. On every physics step it
 * moves each registered MapMarker's image to match its world position relative to Centre.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MiniMap : MonoBehaviour {

	public static MiniMap Instance;

	public Transform Centre;

	public Sprite[] maps;

	public float[] fs;

	public Image map;
	public int mapIndex;

	[Range(0.01f,0.3f)]
	public float f;

	private List<MapMarker> markers;

	void Awake () {
		Instance = this;
		markers = new List<MapMarker>();

		if(SceneManager.GetActiveScene().name == "Guide")
		{
			GetComponent<Image>().sprite = maps[mapIndex];
		}else{
			// Outside the Guide scene, the scene name must parse as an integer index into both
			// maps and fs.
			mapIndex = int.Parse(SceneManager.GetActiveScene().name);
			GetComponent<Image>().sprite = maps[mapIndex];
			f = fs[mapIndex];
		}
	}

	private void FixedUpdate()
	{
		for(int i = 0; i < markers.Count; i++)
		{
			UpdateMarker (markers[i]);
		}
	}
	private void UpdateMarker(MapMarker mar)
	{
		Vector3 offs;
		// World x and z become UI x and y scaled by f; with f 0.1, a marker 50 units east of
		// Centre sits at x 5.
		offs.x = (mar.transform.position.x - Centre.position.x) * f;
		offs.y = (mar.transform.position.z - Centre.position.z) * f;
		offs.z = 0;
		mar.markerImage.rectTransform.localPosition = offs;

		// Using 360 minus the yaw turns the icon in the UI's opposite rotation sense.
		offs.z = 360 - mar.transform.eulerAngles.y;
		offs.x = 0;
		offs.y = 0;
		mar.markerImage.rectTransform.localEulerAngles = offs;
	}

	public void AddMarker(MapMarker mar, bool add = true)
	{
		if(!markers.Contains(mar))
		{
			// With add false, the marker is positioned once and sent to the back but never
			// tracked.
			if(add)
				markers.Add(mar);
			else
				mar.markerImage.rectTransform.SetAsFirstSibling();
			UpdateMarker(mar);
		}
	}

	public void RemoveMarker(MapMarker mar)
	{
		if(markers.Contains(mar))
			markers.Remove(mar);
	}
}

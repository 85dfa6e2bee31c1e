/*
 * Holds one click callback; RegisterClick replaces any earlier one, and OnClick calls it only if
 * set.
 */
using UnityEngine;
using System;

public class MyButton : MonoBehaviour, IClick
{
	Action Click;

	public void RegisterClick (Action action)
	{
		Click = action;
	}

	public void OnClick ()
	{
		if (Click != null) {
			Click ();
		}
	}
}

using UnityEngine;

/// <summary>
/// Follows one finger from its first touch. The controllers call Clean at the start of a frame and
/// Update for each touch still down, so a tracker left clean after that has lost its finger and is
/// ended.
/// </summary>
public class TouchTracker
{
	public int fingerId;
	public bool isDirty;

	public TouchTracker (Touch touch)
	{
		fingerId = touch.fingerId;
		isDirty = true;
	}

	public void Clean ()
	{
		isDirty = false;
	}

	public void Update (Touch touch)
	{
		isDirty = true;
	}

	public void End ()
	{
		isDirty = false;
	}
}

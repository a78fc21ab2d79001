// Stand-in for the standard mobile joystick script that the game uses but does not hold. It sits on a
// GUITexture; position is the stick's deflection, -1..1 on each axis, from the touch (or, where there
// are no touches, the held mouse) that began on it, and zero once that is released.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	int fingerId = -1;
	bool mouseHeld;

	public void Disable()
	{
		gameObject.active = false;
		position = Vector2.zero;
		fingerId = -1;
		mouseHeld = false;
	}

	void Update()
	{
		GUITexture gui = guiTexture;
		Vector2? held = null;
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && fingerId < 0 && gui.HitTest(touch.position)) fingerId = touch.fingerId;
			if (touch.fingerId == fingerId) held = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled ? (Vector2?) null : touch.position;
		}
		if (held == null) fingerId = -1;
		if (Input.touches.Length == 0)
		{
			if (Input.GetMouseButtonDown(0) && gui.HitTest(Input.mousePosition)) mouseHeld = true;
			mouseHeld &= Input.GetMouseButton(0);
			if (mouseHeld) held = Input.mousePosition;
		}
		position = held == null ? Vector2.zero : Deflection(gui, held.Value);
	}

	static Vector2 Deflection(GUITexture gui, Vector2 point)
	{
		Rect inset = gui.pixelInset;
		Vector3 anchor = gui.transform.position;
		float cx = anchor.x * Screen.width + inset.x + inset.width / 2, cy = anchor.y * Screen.height + inset.y + inset.height / 2;
		return new Vector2(Mathf.Clamp((point.x - cx) / (inset.width / 2), -1, 1), Mathf.Clamp((point.y - cy) / (inset.height / 2), -1, 1));
	}
}

// Stand-in for the Windows 7 touch plugin (a device): the host sets the touches, in screen pixels.
using UnityEngine;

public class W7Touch {
	public Vector3 Position;
}

public static class W7TouchManager {
	public static Vector3[] positions = new Vector3[0];

	public static int GetTouchCount() { return positions.Length; }
	public static W7Touch GetTouch(int i) { return new W7Touch { Position = positions[i] }; }
}

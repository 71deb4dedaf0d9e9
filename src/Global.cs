using System.Collections.Generic;
using UnityEngine;

public class Global : MonoBehaviour {

	public static Global instance;
	public static bool isOrbit;
	public static List<Ghost> ghosts = new List<Ghost>();
	public static ModulParams modulParams;
	static int lastName;

	/// <summary>
	/// The point the camera zooms toward and resets to.
	/// </summary>
	public Vector3 camPoint;

	void Awake() {
		instance = this;
	}

	public static int NextName() {
		return ++lastName;
	}

	/// <summary>
	/// The first placed module at the ghost's position. With pairByPosOnly the position alone
	/// decides; with pairByExactRot the rotation must match too, otherwise the forward direction.
	/// </summary>
	public static Modul FindPair(Ghost g) {
		foreach (Modul m in FindObjectsOfType<Modul>()) {
			if (m.isGhost || Vector3.Distance(m.transform.position, g.transform.position) > 0.01f) {
				continue;
			}
			if (g.pairByPosOnly) {
				return m;
			}
			if (g.pairByExactRot ? Quaternion.Angle(m.transform.rotation, g.transform.rotation) < 1
					: Vector3.Angle(m.transform.forward, g.transform.forward) < 1) {
				return m;
			}
		}
		return null;
	}
}

using System.Collections.Generic;
using UnityEngine;

public class Modul : MonoBehaviour {

	public  bool        isGhost;
	public  Ghost       parentGhost;
	public  bool        isTurn;
	public  Ghost       closedHip;
	public  string      kind;
	public  bool        isCorner;
	public  string      treugType;
	public  string      treugTypeOpposite;
	public  ModulParams modulParams;
	public  bool        isModelFlippedMC;

	public void Turn() {
		isTurn = !isTurn;
	}

	/// <summary>
	/// Its ghosts go with it, clearing their previews and deleting their auto-delete children.
	/// </summary>
	public void Delete() {
		if (parentGhost && parentGhost.child == this) {
			parentGhost.child = null;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Makes a preview placed. With performGhosts every ghost, in the order of Global.ghosts,
	/// finds its child and then performs its sensors.
	/// </summary>
	public void Activate(bool performGhosts) {
		isGhost = false;
		if (!performGhosts) {
			return;
		}
		foreach (Ghost g in new List<Ghost>(Global.ghosts)) {
			if (g) {
				g.FindChild();
				g.PerformSensors();
			}
		}
	}
}

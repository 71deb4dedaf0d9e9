/*
 * A junction ghost that watches four sensor ghosts (front, left, right, back) and rebuilds its
 * child whenever their closed pattern changes. The pattern picks an MC kind and a rotation. The
 * ghost then reparents itself and its sensors to the first closed sensor's child and replaces the
 * old child, carrying over its params. Any old child is deleted before a new one is spawned
 * through the base ShowGhost and posed at this transform. When all four sensors are open, the
 * whole object destroys itself.
 */
using UnityEngine;

public class GhostMC : Ghost {

	public Ghost sensorF, sensorL, sensorR, sensorB;
	ModulParams childParams;
	bool curF, curL, curR, curB;

	/// <summary>
	/// The sensors share this parent so their own checks see the same Modul.
	/// </summary>
	public void SetParent(Modul _parent) {
		parent = _parent;
		sensorF.parent = parent;
		sensorL.parent = parent;
		sensorR.parent = parent;
		sensorB.parent = parent;
	}

	public override void PerformSensors() {
		Vector3 rot = Vector3.zero;
		bool fBusy = sensorF.isClosed();
		bool rBusy = sensorR.isClosed();
		bool lBusy = sensorL.isClosed();
		bool bBusy = sensorB.isClosed();

		// The cached flags stop the child from being rebuilt on every call when nothing changed.
		if (fBusy==curF && lBusy==curL && rBusy==curR && bBusy==curB) {
			Debug.Log ("gMC stays the same, "+name);
			return;
		}
		// With nothing attached around it, the junction removes its child and itself.
		if (!fBusy && !rBusy && !lBusy && !bBusy) {
			Debug.Log ("Lone gMC destroyed, "+name);
			if (child) {
				child.Delete();
			}
			Destroy(this.gameObject);
			return;
		}
		curF = fBusy;
		curL = lBusy;
		curR = rBusy;
		curB = bBusy;

		bool isFlipped = false;

		// Branch order matters. Example: front, left and back closed fails the first MC3 test
		// because right is open, then matches as MC3 at -90. Two adjacent sides give MC1 and two
		// opposite sides give MC2. One side gives none.
		if (fBusy && rBusy && lBusy && bBusy) {
			kind = "MC4";
			rot = new Vector3(0, 0, 0);
			isFlipped = true;
	    } else if (fBusy && rBusy && lBusy) {
			kind = "MC3";
			rot = new Vector3(0, 0, 0);
	    } else if (lBusy && bBusy && fBusy) {
			kind = "MC3";
			rot = new Vector3(0, -90, 0);
		} else if (lBusy && bBusy && rBusy) {
			kind = "MC3";
			rot = new Vector3(0, 180, 0);
		} else if (bBusy && rBusy && fBusy) {
			kind = "MC3";
			rot = new Vector3(0, 90, 0);
		} else if (fBusy && lBusy) {
			kind = "MC1";
			rot = new Vector3(0, 0, 0);
		} else if (fBusy && rBusy) {
			kind = "MC1";
			rot = new Vector3(0, 0, 180);
			isFlipped = true;
		} else if (fBusy && bBusy) {
			kind = "MC2";
			rot = new Vector3(0, 0, 0);
		} else if (lBusy && bBusy) {
			kind = "MC1";
			rot = new Vector3(0, -90, 0);
		} else if (bBusy && rBusy) {
			kind = "MC1";
			rot = new Vector3(0, 180, 0);
		} else if (rBusy && lBusy) {
			kind = "MC2";
			rot = new Vector3(0, 90, 0);
		} else {
			kind = "none";
		}
		Debug.Log ("gMC is morphing to "+kind+", "+name+", f "+fBusy.ToString()+", l "+lBusy.ToString()+", r "+rBusy.ToString()+", b "+bBusy.ToString());
		
		// The parent is picked in the order front, left, right, back.
		if (fBusy) {
			SetParent(sensorF.child);
		} else {
			if (lBusy) {
				SetParent(sensorL.child);
			} else {
				if (rBusy) {
					SetParent(sensorR.child);
				} else {
					if (bBusy) {
						SetParent(sensorB.child);
					}
				}
			}
		}
		

        if (child) {
			// The old child's params are reused, with the colours copied into a fresh ten-slot
			// array.
			childParams = child.modulParams;
			childParams.colors = new int[10];
			for(int i=0; i<10; i++) {
				childParams.colors[i] = child.modulParams.colors[i];
			}
            child.Delete();
		} else {
			// With no old child, the global params are used with parent texture and every colour
			// set to -1.
			childParams = Global.modulParams;
			childParams.texType = TexTypes.parent;
			childParams.colors = new int[10];
			for(int i=0; i<10; i++) {
				childParams.colors[i] = -1;
			}
		}

		// With none, the old child is already deleted, so the junction is left with no child.
		if (kind == "none") {
			return;
		}
		
		ShowGhost(true);
        // Briefly parenting the new child puts it at this position with rot applied relative to
        // this transform; unparenting keeps that world pose.
        child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
        child.transform.localEulerAngles = rot;
        child.transform.parent = null;
		child.modulParams = childParams;
		child.isModelFlippedMC = isFlipped;
        
		
 	}
}

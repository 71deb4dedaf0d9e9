/*
 * A Ghost is an attachment point on a parent Modul. It registers in the shared Global.ghosts list
 * and either finds a matching Modul through Global.FindPair or spawns a preview Modul at its own
 * transform. PerformSensors drives it: FindChild links the child, then UpdateSensors recomputes
 * isSensorsGood from whether the requiredSensors and antiSensors ghosts are closed. ShowGhost,
 * ClearGhost and the auto-delete path then read that flag. Hip ghosts also record themselves as
 * the parent's closedHip and keep Turn state in step with it.
 */
using UnityEngine;

public class Ghost : MonoBehaviour {

	public  int     	depth;
	public  bool      	isCorner;
	public  bool      	isHip;
	public  bool      	isFromHip;
	public  bool      	isHighPriority ;
	public  bool      	isSensor;
	public  bool      	isTurn;
	public  bool      	isOpposite;
	public  bool        isGrowRight = true;
	public  bool        isGrowLeft = true;
	public  Ghost[]		requiredSensors;
	public  Ghost[]		antiSensors;
	public  bool		isAuto;
	public  bool		isAutoDelete;
	public  bool		pairByPosOnly;
    public  bool		pairByExactRot;
    public  bool		anyOfReqSensors;
	public  Modul		parent;
	public  Modul     	child;
	public  string    	kind = "??";

	private bool		isSensorsGood = true;

	/// <summary>
	/// Auto and sensor ghosts are inserted at index 0 and others appended, so a walk of
	/// Global.ghosts from the front meets them before ordinary ghosts.
	/// </summary>
	protected virtual void   Awake() {
		if (isAuto || isSensor) {
            Global.ghosts.Insert(0, this);
        } else {
            Global.ghosts.Add(this);
        }
	}

	protected virtual void   Start() {
		
	}

	void OnDestroy() {
		// ClearGhost runs first and nulls a preview child, so the branch below only deletes a real
		// child.
		ClearGhost();
		if (child && isAutoDelete) {
			Debug.Log ("Ghost "+parent.name+"_"+name+" is destyoying and deleting his child");
			child.Delete();
            child = null;
        }
		Global.ghosts.Remove(this);
	}

	/// <summary>
	/// Closed means a real module is attached; a preview child with isGhost set does not count.
	/// </summary>
	public bool isClosed() {
		return child && !child.isGhost;
	}

    /// <summary>
    /// By default every required sensor must be closed; with anyOfReqSensors one is enough; any
    /// closed anti-sensor then forces false. Example: required A closed and B open gives false by
    /// default and true in any-mode, and a closed anti-sensor turns either result false. Empty
    /// arrays leave it true.
    /// </summary>
    public void UpdateSensors() {
        isSensorsGood = true;
        if (requiredSensors.Length>0) {
            if (!anyOfReqSensors) {
                foreach( Ghost g in requiredSensors) {
                    if (!g.isClosed()) {
                        isSensorsGood = false;
                        break;
                    }
                }
            } else {
                isSensorsGood = false;
                foreach( Ghost g in requiredSensors) {
                    if (g.isClosed()) {
                        isSensorsGood = true;
                        break;
                    }
                }
            }
        }
        if (antiSensors.Length>0) {
            foreach( Ghost g in antiSensors) {
                if (g.isClosed()) {
                    isSensorsGood = false;
                    break;
                }
            }
        }
    }

    public virtual void FindChild() {
        // Ghosts on a preview parent never look for children.
        if (parent.isGhost) { return; }

        if (!child) { 
            child = Global.FindPair(this); 
        }
        // An existing parentGhost on the child is kept, so the first ghost to claim it owns the
        // link.
        if (child && !child.parentGhost) {
            child.parentGhost = this;
        }

        if (isHip) {
            // When closed, the turn is applied to the parent, the child and the children of closed
            // required sensors, and each is skipped if it is already turned.
            if (isClosed()) {
                parent.closedHip = this;
                if (isTurn) {
                    if (!parent.isTurn) {
                        parent.Turn();
                    }
                    if (!child.isTurn) {
                        child.Turn();
                    }
                    if (requiredSensors.Length>0) {
                        
                        foreach( Ghost g in requiredSensors) {
                            if (g.isClosed()) {
                                g.child.closedHip = this;
                                if (!g.child.isTurn) {
                                    g.child.Turn();
                                }
                            }
                        }
                    }
                }
            } else {
                // Undo happens only if this ghost is the recorded closedHip, so another hip's
                // state is left alone.
                if (parent.closedHip==this) {
                    parent.closedHip = null;
                    if (isTurn && parent.isTurn) {
                        parent.Turn();
                    }
                    if (requiredSensors.Length>0) {
                        foreach( Ghost g in requiredSensors) {
                            if (g.isClosed() && g.child.closedHip==this) {
                                g.child.closedHip = null;
                                if (isTurn && g.isClosed() && g.child.isTurn) {
                                    g.child.Turn();
                                }
                            }
                        }
                    }
                }
                
            }
        }
    }

    public virtual void PerformSensors() {
        // Ghosts with no sensors of either kind are ignored here. FindChild must run before
        // UpdateSensors so the flags reflect the current child.
        if (requiredSensors.Length>0 || antiSensors.Length>0) {
			FindChild();
            UpdateSensors();
			if (child) {
                Debug.Log (parent.name+name+"Have child, Sensors is "+isSensorsGood.ToString());
                Debug.Log (parent.name+name+"---> Child is "+child.name);
            }
			// An auto ghost with good sensors and no child spawns one and activates it at once.
			if (isAuto && isSensorsGood && (!child)) {
                ShowGhost(true);
            }
            // Bad sensors remove a child of the same kind: a preview is always cleared, but a real
            // module is deleted only with isAutoDelete.
            if (!isSensorsGood && child && child.kind==kind) {
                if (child.isGhost) {
                    ClearGhost();
                } else {
                    if (isAutoDelete) {
            			Debug.Log (parent.name+name+"---> DELETING child "+child.name);
                        child.Delete();
                    }
                }
            }
        }
    }

	public bool ShowGhost(bool autoCreate=false) {	
		// Refuses sensors, ghosts that already have a child, and ghosts whose last UpdateSensors
		// result was false.
		if (isSensor) { return false; }
		if (child) { return false; }
		if (!isSensorsGood) { 
			return false;
		}
        // The prefab is the parent's treugType, or its opposite variant when isOpposite is set.
        // Kind M5 overrides this with treugM5, and the MC kinds override it with treugT3.
        string res = parent.treugType;
        if (isOpposite) {
            res = parent.treugTypeOpposite;
        }
        if (kind=="M5") {
            res = "treugM5";
        }
        if ((kind == "MC1") || (kind == "MC2") || (kind == "MC3") || (kind == "MC4")) {
            res = "treugT3";
        }

        var modulObj = Instantiate(Resources.Load(res), transform.position, transform.rotation) as GameObject;
		modulObj.name = "treug"+Global.NextName();

		child = modulObj.GetComponent<Modul>();
        child.parentGhost = this;
        child.kind = kind;
        child.isTurn = isTurn;

		child.isGhost = true;
		child.isCorner = isCorner;

		// Only auto-created children get Activate(false); a manual call leaves the child with
		// isGhost set as above.
		if (autoCreate) {
			Debug.Log ("Auto creating child from "+parent.name+"_"+name);
			child.Activate(false);
		}
		return true;
	}

	public void ClearGhost() {
        // Only a preview child is removed; a real module stays attached.
        if (child && child.isGhost) {
            child.Delete();
            child = null;
        }
	}
}

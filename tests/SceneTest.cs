using UnityEngine;
using Xunit;

// The engine's and Global's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on the example's scene, 2000 by 1000, with no input held.
public abstract class SceneTest {

	protected readonly Scene scene;

	protected SceneTest() {
		Input.leftButton = false;
		foreach (string axis in new[] { "Vertical", "Horizontal", "UpDown", "Turn" }) {
			Input.SetAxis(axis, 0);
		}
		W7TouchManager.positions = new Vector3[0];
		Global.isOrbit = false;
		Application.isEditor = false;
		scene = new Scene(2000, 1000);
	}

	protected void Frames(params string[] lines) {
		foreach (string line in lines) {
			Assert.NotNull(scene.Frame(line));
		}
	}

	protected Ghost Slot(char side) {
		return scene.slots["FLRB".IndexOf(side)];
	}

	protected Modul Place(char side) {
		Assert.True(Slot(side).ShowGhost());
		Slot(side).child.Activate(true);
		return Slot(side).child;
	}

	// A ghost on the root module, woken at the next step.
	protected Ghost AddGhost(Vector3 position, params Ghost[] requiredSensors) {
		Ghost g = new GameObject("extra").AddComponent<Ghost>();
		g.transform.position = position;
		g.parent = scene.root;
		g.kind = "T3";
		g.requiredSensors = requiredSensors;
		return g;
	}

	// A placed module that no ghost made.
	protected static Modul ModulAt(Vector3 position, float yaw) {
		Object copy = Object.Instantiate(Resources.Load("treugT3"), position, Quaternion.Euler(0, yaw, 0));
		return ((GameObject)copy).GetComponent<Modul>();
	}

	// Runs the ghost pass, as placing any module does.
	protected void Pass() {
		scene.root.Activate(true);
	}
}

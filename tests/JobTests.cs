using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

// One test for each thing the scripts do, on the example's scene.
public class JobTests : SceneTest {

	static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.0001f, actual.ToString());
	}

	[Fact]
	public void StartedExampleStretchesTheWindow() {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "example.dll 1280 720") {
			RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory
		};
		using Process example = Process.Start(start);
		example.StandardInput.Write("mouse 0 0 down\nmouse 100 0 down\n");
		// Closing stdin ends the input after the two mouse lines.
		example.StandardInput.Close();
		// Output is read to the end before WaitForExit, so a full pipe buffer cannot stall the
		// child while the test waits.
		string[] lines = example.StandardOutput.ReadToEnd().Split('\n');
		example.WaitForExit();
		Assert.Equal("SetWindowPos hWnd 0x1, x 0, y 0, width 1280, height 720, flags 0x40", lines[0]);
		Assert.StartsWith("camera angleX 0.00 ", lines[1]);
		Assert.StartsWith("camera angleX 1.03 ", lines[2]);
	}

	[Fact]
	public void MouseDragOrbitsThenCoasts() {
		Frames("mouse 0 0 down", "mouse 100 0 down");
		Assert.Equal(0.66, scene.cam.angleX, 4);
		Frames("mouse 100 0");
		// With the mouse held still, the angle grows by 0.594, nine tenths of the 0.66 drag step.
		Assert.Equal(0.66 + 0.594, scene.cam.angleX, 4);
		Assert.Equal(8, Vector3.Distance(scene.cam.targetPos, scene.cam.transform.position), 4);
	}

	[Fact]
	public void ScrollZoomsAndPullsTowardCamPoint() {
		scene.global.camPoint = new Vector3(10, 0, 0);
		Frames("scroll -0.2");
		// Both values move a tenth: distance 8 to 7.2, and target 0 to 1 of the 10 toward
		// camPoint.
		Assert.Equal(7.2, scene.cam.distance, 4);
		Near(new Vector3(1, 0, 0), scene.cam.targetPos);
		Frames("");
		Assert.Equal(6.84, scene.cam.distance, 4);
		Near(new Vector3(1.45f, 0, 0), scene.cam.targetPos);
	}

	[Fact]
	public void OneFingerOrbitsTwoFingersPinch() {
		Frames("touch 0 0", "touch 100 0");
		Assert.Equal(0.66, scene.cam.angleX, 4);
		Frames("touch 0 0 100 0", "touch 0 0 200 0");
		Assert.Equal(16, scene.cam.distance, 4);
	}

	[Fact]
	public void AutoOrbitTurnsByOrbitSpeed() {
		Frames("orbit on", "");
		Assert.Equal(2 * Scene.frameTime, scene.cam.angleX, 4);
	}

	[Fact]
	public void ResetCamera() {
		scene.global.camPoint = new Vector3(1, 2, 3);
		scene.cam.distance = 3;
		Frames("reset");
		Near(new Vector3(180, 20, 8), new Vector3(scene.cam.angleX, scene.cam.angleY, scene.cam.distance));
		Near(new Vector3(1, 2, 3), scene.cam.targetPos);
	}

	[Fact]
	public void StopAllDragsClearsInertiaAndIgnoresGestures() {
		Frames("mouse 0 0 down", "mouse 100 0 down", "stop 0.05", "mouse 200 0 down", "mouse 300 0 down");
		// Still 0.66: after stop, neither the new drag nor the first drag's coasting turns the
		// camera.
		Assert.Equal(0.66, scene.cam.angleX, 4);
		Frames("mouse 300 0 down", "mouse 400 0 down");
		Assert.Equal(1.32, scene.cam.angleX, 4);
	}

	[Fact]
	public void FlyAlongDirObject() {
		scene.cam.angleX = 90;
		Frames("axis Vertical 1");
		Near(new Vector3(0.1f, 0, 0), scene.fly.transform.position);
		// Near's 0.0001 tolerance means the Horizontal 0.005 frame must leave the position
		// unchanged.
		Frames("axis Vertical 0", "axis Horizontal 1", "axis Horizontal 0.005");
		Near(new Vector3(0.1f, 0, -0.1f), scene.fly.transform.position);
		Frames("axis Horizontal 0", "axis UpDown 1", "axis Turn 1");
		Near(new Vector3(0.1f, 0.2f, -0.1f), scene.fly.transform.position);
		Assert.Equal(1.8, scene.fly.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void GhostPreview() {
		Frames("show F");
		Modul preview = Slot('F').child;
		Assert.True(preview.isGhost && preview.kind == "T3" && !Slot('F').isClosed());
		Near(new Vector3(0, 0, 1), preview.transform.position);
		Frames("clear F");
		// A destroyed object tests false, so this checks that the preview is gone.
		Assert.False(preview);
		Frames("show F", "place F", "clear F");
		Assert.True(Slot('F').isClosed());
	}

	[Fact]
	public void SensorsCreateAndDeleteAutoChildren() {
		Ghost auto = AddGhost(new Vector3(0, 0, 2), Slot('F'));
		auto.isAuto = auto.isAutoDelete = true;
		Engine.Step();
		Place('F');
		Modul made = auto.child;
		Assert.True(made && !made.isGhost);
		Slot('F').child.Delete();
		Pass();
		Assert.False(made);
	}

	[Fact]
	public void PairingAndHips() {
		Modul front = ModulAt(new Vector3(0, 0, 1), 0);
		Pass();
		Assert.Same(front, Slot('F').child);
		Ghost hip = Slot('L');
		hip.isHip = hip.isTurn = true;
		hip.requiredSensors = new[] { Slot('F') };
		Place('L');
		// Closing a hip marks both the root and the required front module as turning.
		Assert.True(scene.root.isTurn && front.isTurn && front.closedHip == hip);
		hip.child.Delete();
		Pass();
		Assert.False(scene.root.isTurn || front.isTurn);
	}

	[Fact]
	public void GhostRemoval() {
		Slot('F').ShowGhost();
		Modul preview = Slot('F').child;
		Modul autoDeleted = Place('L');
		Slot('L').isAutoDelete = true;
		Modul kept = Place('R');
		foreach (char side in "FLR") {
			UnityEngine.Object.Destroy(Slot(side).gameObject);
			// Destroying a ghost's object also takes the ghost out of Global.ghosts.
			Assert.DoesNotContain(Slot(side), Global.ghosts);
		}
		Assert.False(preview || autoDeleted);
		Assert.True(kept);
	}

	[Fact]
	public void JunctionMorphs() {
		Place('F');
		Assert.Null(scene.junction.child);
		Place('L');
		Modul piece = scene.junction.child;
		Assert.Equal("MC1", piece.kind);
		Near(new Vector3(0, 1, 0), piece.transform.position);
		piece.modulParams.colors[0] = 7;
		Place('R');
		Assert.False(piece);
		piece = scene.junction.child;
		Assert.Equal("MC3", piece.kind);
		// The morph to MC3 carries the first colour over, and the second stays -1.
		Assert.Equal(new[] { 7, -1 }, piece.modulParams.colors[0..2]);
		foreach (char side in "FLR") {
			Slot(side).child.Delete();
		}
		Pass();
		Assert.False(scene.junction || piece);
	}
}

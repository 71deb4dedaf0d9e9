using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : SceneTest {

	[DllImport("libc")] static extern int dup(int fd);
	[DllImport("libc")] static extern int dup2(int fd, int fd2);
	[DllImport("libc")] static extern int open(string path, int flags);

	[Fact]
	public void WindowLeftAloneInTheEditor() {
		string path = Path.GetTempFileName();
		// Keeps a copy of fd 1, standard output, so it can be restored after the capture.
		int saved = dup(1);
		// Flag 1 opens write-only; GetTempFileName has already created the file.
		dup2(open(path, 1), 1);
		new Scene(800, 600);
		Application.isEditor = true;
		new Scene(640, 480);
		dup2(saved, 1);
		string printed = File.ReadAllText(path);
		File.Delete(path);
		// Only the first scene prints, because with isEditor set the window is not moved.
		Assert.Equal("SetWindowPos hWnd 0x1, x 0, y 0, width 800, height 600, flags 0x40\n", printed);
	}

	[Fact]
	public void DragScalesInverseToScreenWidth() {
		Scene narrow = new Scene(1000, 500);
		narrow.Frame("mouse 0 0 down");
		narrow.Frame("mouse 100 0 down");
		Assert.Equal(1.32, narrow.cam.angleX, 4);
	}

	[Fact]
	public void PitchWrapsThenClampsAndDistanceEasesBack() {
		scene.cam.angleY = 350;
		scene.cam.distance = 0.05f;
		Frames("");
		// Pitch 350 wraps to -10, and a distance of 0.05 eases to 0.075 in one frame.
		Assert.Equal(-10, scene.cam.angleY, 3);
		Assert.Equal(0.075, scene.cam.distance, 4);
		scene.cam.angleY = 120;
		Frames("");
		Assert.Equal(90, scene.cam.angleY, 3);
	}

	[Fact]
	public void ZoomingOutLeavesTheTarget() {
		scene.global.camPoint = new Vector3(10, 0, 0);
		Frames("scroll 0.2");
		Assert.Equal(8.8, scene.cam.distance, 4);
		// Zooming out moves the camera back only, and the target keeps x 0.
		Assert.Equal(0, scene.cam.targetPos.x);
	}

	[Fact]
	public void TouchWinsOverMouseAndThreeFingersDropEveryGesture() {
		Frames("mouse 0 0 down", "touch 500 0", "mouse 100 0 down");
		// Mouse moves made while a touch is down add no turn.
		Assert.Equal(0, scene.cam.angleX);
		Frames("touch 600 0", "touch 600 0 0 0 0 0", "touch 700 0");
		Assert.Equal(0.66 + 0.594 + 0.594, scene.cam.angleX, 4);
	}

	[Fact]
	public void FindPairWays() {
		Ghost slot = Slot('F');
		slot.ShowGhost();
		Assert.Null(Global.FindPair(slot));
		Modul turned = ModulAt(new Vector3(0, 0, 1), 90);
		// Default pairing refuses a module turned 90 degrees about y, even at the slot's position.
		Assert.Null(Global.FindPair(slot));
		slot.pairByPosOnly = true;
		Assert.Same(turned, Global.FindPair(slot));
		slot.pairByPosOnly = false;
		Modul rolled = ModulAt(new Vector3(0, 0, 1), 0);
		rolled.transform.rotation = Quaternion.Euler(0, 0, 90);
		// A 90-degree roll about z still pairs unless pairByExactRot is set.
		Assert.Same(rolled, Global.FindPair(slot));
		slot.pairByExactRot = true;
		Assert.Null(Global.FindPair(slot));
		Modul exact = ModulAt(new Vector3(0, 0, 1), 0);
		Assert.Same(exact, Global.FindPair(slot));
	}

	[Fact]
	public void PassJudgesAfterSensorsFindTheirChildren() {
		Ghost sensor = AddGhost(new Vector3(0, 0, 3));
		sensor.isSensor = true;
		Slot('F').requiredSensors = new[] { sensor };
		Engine.Step();
		// Step puts the sensor first in Global.ghosts, so it is judged before the slot that
		// requires it.
		Assert.Same(sensor, Global.ghosts[0]);
		Slot('F').ShowGhost();
		ModulAt(new Vector3(0, 0, 3), 0).Activate(true);
		Assert.True(Slot('F').child);
	}

	[Fact]
	public void DeleteUnlinksAndTakesItsGhosts() {
		Place('F').Delete();
		Assert.Null(Slot('F').child);
		scene.root.Delete();
		Assert.DoesNotContain(Slot('L'), Global.ghosts);
	}

	[Fact]
	public void ShowGhostRefusals() {
		Assert.False(scene.junction.sensorF.ShowGhost());
		Assert.True(Slot('F').ShowGhost());
		Assert.False(Slot('F').ShowGhost());
		Slot('L').requiredSensors = new[] { Slot('R') };
		// R has no child, so L, which requires R, refuses to show.
		Slot('L').UpdateSensors();
		Assert.False(Slot('L').ShowGhost());
	}

	[Fact]
	public void PreviewPrefabFromOppositeTypeAndKind() {
		((GameObject)Resources.Load("treugM5")).GetComponent<Modul>().treugType = "from M5";
		Slot('F').isOpposite = Slot('R').isOpposite = true;
		Slot('R').kind = "MC2";
		foreach (char side in "FBR") {
			Slot(side).ShowGhost();
		}
		Assert.Equal("from M5", Slot('F').child.treugType);
		Assert.Equal("from M5", Slot('B').child.treugType);
		Assert.Null(Slot('R').child.treugType);
	}

	[Fact]
	public void RequiredAnyAndAntiSensors() {
		Place('F');
		Ghost all = AddGhost(Vector3.zero, Slot('F'), Slot('L'));
		Ghost any = AddGhost(Vector3.zero, Slot('F'), Slot('L'));
		any.anyOfReqSensors = true;
		all.UpdateSensors();
		any.UpdateSensors();
		Assert.False(all.ShowGhost());
		Assert.True(any.ShowGhost());
		any.ClearGhost();
		any.antiSensors = new[] { Slot('F') };
		any.UpdateSensors();
		Assert.False(any.ShowGhost());
	}

	[Fact]
	public void BadSensorsRemoveOnlyChildrenOfTheirKind() {
		Ghost slot = Slot('F');
		slot.requiredSensors = new[] { Slot('L') };
		slot.isAutoDelete = true;
		slot.ShowGhost();
		Pass();
		Assert.Null(slot.child);
		Modul other = ModulAt(new Vector3(0, 0, 1), 0);
		other.kind = "M5";
		Pass();
		Assert.True(other && slot.child == other);
		other.kind = "T3";
		Pass();
		// Auto-delete removes only a child of the slot's own kind: M5 stayed, and T3 goes.
		Assert.False(other);
	}

	[Fact]
	public void HipReopenedByAnotherGhostLeavesTheTurn() {
		Slot('L').isHip = Slot('L').isTurn = Slot('R').isHip = true;
		Place('L');
		Place('R');
		Slot('L').child.Delete();
		Pass();
		Assert.True(scene.root.isTurn);
	}

	[Theory]
	[InlineData("FRLB", "MC4", 0, 0, 0, true)]
	[InlineData("FRL", "MC3", 0, 0, 0, false)]
	[InlineData("LBF", "MC3", 0, -90, 0, false)]
	[InlineData("LBR", "MC3", 0, 180, 0, false)]
	[InlineData("BRF", "MC3", 0, 90, 0, false)]
	[InlineData("FL", "MC1", 0, 0, 0, false)]
	[InlineData("FR", "MC1", 0, 0, 180, true)]
	[InlineData("FB", "MC2", 0, 0, 0, false)]
	[InlineData("LB", "MC1", 0, -90, 0, false)]
	[InlineData("BR", "MC1", 0, 180, 0, false)]
	[InlineData("RL", "MC2", 0, 90, 0, false)]
	public void JunctionSideSets(string sides, string kind, float x, float y, float z, bool flipped) {
		foreach (char side in sides) {
			Place(side);
		}
		Modul piece = scene.junction.child;
		Assert.Equal(kind, piece.kind);
		// Angle uses the absolute dot product, so q and -q count as the same rotation; 0.1 degrees
		// allows for rounding.
		Assert.True(Quaternion.Angle(Quaternion.Euler(x, y, z), piece.transform.rotation) < 0.1f);
		Assert.Equal(flipped, piece.isModelFlippedMC);
	}

	[Fact]
	public void JunctionParentIsTheFirstClosedSideAndUnchangedStateIsKept() {
		Place('L');
		Modul front = Place('F');
		Assert.Same(front, scene.junction.parent);
		Assert.Same(front, scene.junction.sensorB.parent);
		Modul piece = scene.junction.child;
		Pass();
		// A Pass with no change keeps the same piece object instead of remaking it.
		Assert.Same(piece, scene.junction.child);
	}
}

// The start: plays the engine's part and no more. Builds the scene, then reads one line of input
// a frame from standard input, steps the engine and prints the state (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Scene {

	public const float frameTime = 0.02f;
	static readonly string[] sides = { "F", "L", "R", "B" };
	static readonly float[] yaws = { 0, -90, 90, 180 };

	public Global global;
	public CameraControl cam;
	public FlyController fly;
	public Modul root;
	public Ghost[] slots = new Ghost[4];
	public GhostMC junction;

	// Loads the scene, fields set as the inspector would, and steps once so that it wakes.
	public Scene(int width, int height) {
		Engine.UnloadScene();
		Screen.width = width;
		Screen.currentResolution = new Resolution { width = width, height = height };
		Time.deltaTime = frameTime;
		Prefab("treugT3");
		Prefab("treugM5");

		global = new GameObject("Global").AddComponent<Global>();
		new GameObject("Window").AddComponent<BorderlessWindow>();
		cam = new GameObject("Camera").AddComponent<CameraControl>();
		cam.distance = 8;
		cam.touchZoomKoeff = 0.01f;
		GameObject flyer = new GameObject("Flyer");
		flyer.AddComponent<CharacterController>();
		fly = flyer.AddComponent<FlyController>();
		fly.speed = 5;
		fly.rotSpeed = 90;
		fly.dirObject = cam.transform;

		root = new GameObject("treug0").AddComponent<Modul>();
		root.treugType = "treugT3";
		root.treugTypeOpposite = "treugM5";
		for (int i = 0; i < 4; i++) {
			slots[i] = Slot(i, root.transform, false);
			slots[i].kind = i == 3 ? "M5" : "T3";
		}
		junction = new GameObject("gMC").AddComponent<GhostMC>();
		junction.transform.position = new Vector3(0, 1, 0);
		junction.parent = root;
		junction.sensorF = Slot(0, junction.transform, true);
		junction.sensorL = Slot(1, junction.transform, true);
		junction.sensorR = Slot(2, junction.transform, true);
		junction.sensorB = Slot(3, junction.transform, true);
		Engine.Step();
	}

	// A blank placeholder: a module and no art.
	static void Prefab(string name) {
		GameObject prefab = new GameObject(name);
		prefab.AddComponent<Modul>();
		Resources.Add(name, prefab);
	}

	// A ghost one unit from the root module on the given side, facing outward.
	Ghost Slot(int side, Transform holder, bool isSensor) {
		Ghost g = new GameObject((isSensor ? "sensor" : "") + sides[side]).AddComponent<Ghost>();
		g.transform.rotation = Quaternion.Euler(0, yaws[side], 0);
		g.transform.position = g.transform.forward;
		g.transform.parent = holder;
		g.parent = root;
		g.isSensor = isSensor;
		return g;
	}

	// Sets the input that the line names, steps one frame and returns what to print (after a slot
	// command, the modules too), or null for a line it does not know.
	public string Frame(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string said = null;
		switch (w.Length > 0 ? w[0] : "") {
		case "":
			break;
		case "mouse":
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
			Input.leftButton = w.Length > 3 && w[3] == "down";
			break;
		case "scroll":
			Input.SetAxis("Mouse ScrollWheel", Number(w[1]));
			break;
		case "touch":
			W7TouchManager.positions = Enumerable.Range(0, (w.Length - 1) / 2)
				.Select(i => new Vector3(Number(w[1 + 2 * i]), Number(w[2 + 2 * i]))).ToArray();
			break;
		case "axis":
			Input.SetAxis(w[1], Number(w[2]));
			break;
		case "orbit":
			Global.isOrbit = w[1] == "on";
			break;
		case "reset":
			cam.ResetCamera();
			break;
		case "stop":
			cam.StopAllDrags(Number(w[1]));
			break;
		case "show":
			said = "ShowGhost " + Side(w[1]).ShowGhost() + "\n";
			break;
		case "clear":
			Side(w[1]).ClearGhost();
			said = "";
			break;
		case "place":
			if (Side(w[1]).child && Side(w[1]).child.isGhost) {
				Side(w[1]).child.Activate(true);
				said = "";
			} else {
				said = "slot " + w[1] + " has no preview\n";
			}
			break;
		default:
			return null;
		}
		Engine.Step();
		Input.SetAxis("Mouse ScrollWheel", 0);
		string state = "camera angleX " + cam.angleX.ToString("F2") + " angleY " + cam.angleY.ToString("F2")
			+ " distance " + cam.distance.ToString("F2") + " position " + cam.transform.position
			+ "; flyer position " + fly.transform.position + " yaw " + fly.transform.eulerAngles.y.ToString("F2");
		if (said != null) {
			foreach (Modul m in UnityEngine.Object.FindObjectsOfType<Modul>()) {
				state += "\n  " + m.name + " " + (m.kind ?? "-") + " " + (m.isGhost ? "preview " : "placed ")
					+ m.transform.position + " " + m.transform.eulerAngles;
			}
		}
		return said + state;
	}

	Ghost Side(string name) {
		return slots[Array.IndexOf(sides, name)];
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Main(string[] args) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene scene = new Scene(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string printed = null;
			try {
				printed = scene.Frame(line);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			}
			if (printed == null) {
				Console.Error.WriteLine("skipped: " + line);
			} else {
				Console.WriteLine(printed);
			}
		}
	}
}

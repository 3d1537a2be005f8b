// The start: does the host's part that Unity would. It builds the scene in code and plays frames
// from typed commands, one a line, printing what the last frame's OnGUI drew after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	static readonly string[] keys = { "w", "a", "s", "d", "left", "right", "up", "down", "space", "escape", "Fire1" };

	public static void Main() {
		Build();
		Command("wait 1");
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
			if (!Command(line))
				Console.WriteLine("cannot read: " + line);
	}

	// The objects the scripts look up or are handed: the houses, the camera and three prefabs.
	public static void Build() {
		Engine.Reset();
		var houses = new GameObject("HouseManager").AddComponent<Houses>();
		houses.houseList = new GameObject[55];
		for (int i = 0; i < 55; i++) {
			var house = houses.houseList[i] = Solid(new GameObject("House " + i), "House", 2, new Vector3(i % 11 * 12 - 60, 0, i / 11 * 30 - 60));
			house.AddComponent<Renderer>();
			house.AddComponent<RandomColor>();
		}
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 1, -70);
		camera.AddComponent<Camera>();
		var controller = camera.AddComponent<CameraController>();
		controller.energyBall = Solid(GameObject.Prefab("EnergyBall"), "Energy", 0.1f, new Vector3());
		controller.energyBall.AddComponent<EnergyBall>();
		controller.objUFO = Solid(GameObject.Prefab("UFO"), "UFO", 2, new Vector3());
		controller.objUFO.AddComponent<UFO>();
		controller.objGun = Solid(GameObject.Prefab("aliengun"), "Weapon", 0.3f, new Vector3(0, 0, -67));
		controller.objGun.AddComponent<SpinPowerUp>();
	}

	static GameObject Solid(GameObject thing, string tag, float radius, Vector3 position) {
		thing.tag = tag;
		thing.transform.position = position;
		thing.AddComponent<SphereCollider>().radius = radius;
		return thing;
	}

	// Plays one command; false, with no frame played, when the line cannot be read.
	public static bool Command(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = words.FirstOrDefault();
		int frames = 1;
		float dx = 0, dy = 0;
		bool Count(int at) => words.Length == at || words.Length == at + 1 && int.TryParse(words[at], out frames);
		bool read = name switch {
			null => false,
			"scene" => words.Length == 1,
			"click" => words.Length > 1,
			"wait" => words.Length == 2 && Count(1),
			"mouse" => words.Length > 2 && Count(3) && float.TryParse(words[1], CultureInfo.InvariantCulture, out dx)
				&& float.TryParse(words[2], CultureInfo.InvariantCulture, out dy),
			_ => keys.Contains(name) && Count(1),
		};
		if (!read)
			return false;
		if (name == "scene") {
			foreach (var thing in Engine.scene)
				Console.WriteLine($"{thing.name}, {thing.tag}, {thing.transform.position} {((Renderer)thing.GetComponent("Renderer"))?.material.color}");
			return true;
		}
		for (int i = 0; i < frames && !Application.quit; i++) {
			if (name == "click")
				GUI.clicked = string.Join(' ', words.Skip(1));
			else if (name == "mouse") {
				Input.axes["Mouse X"] = dx;
				Input.axes["Mouse Y"] = dy;
			}
			else if (name != "wait") {
				Input.held.Add(name);
				if (i == 0)
					Input.down.Add(name);
				if (i == frames - 1)
					Input.up.Add(name);
			}
			Engine.Frame();
		}
		Console.WriteLine(Drawn);
		return true;
	}

	// What the last frame's OnGUI drew, the crosshair's four bars once.
	public static string Drawn => string.Join(" ", GUI.drawn.Distinct());
}

// A stand-in for the Unity engine: input, GUI and drawing, only as far as src/ and the start use
// them. Input is set from outside before each frame; GUI records what each OnGUI pass drew.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		public static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static bool GetKey(string key) => held.Contains(key);
		public static bool GetKeyDown(string key) => down.Contains(key);
		public static bool GetKeyUp(string key) => up.Contains(key);
		public static bool GetButtonDown(string button) => down.Contains(button);
		public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
	}

	public static class GUI {
		// Boxes as [text], buttons as <text>, textures by their colour.
		public static List<string> drawn = new List<string>();
		public static string clicked;

		public static void Box(Rect position, string text) => drawn.Add("[" + text + "]");

		public static bool Button(Rect position, string text) {
			drawn.Add("<" + text + ">");
			return text == clicked;
		}

		public static void DrawTexture(Rect position, Texture2D image) => drawn.Add(image.pixels[0].ToString());
	}

	public class Texture2D : Object {
		internal Color[] pixels;
		int width;

		public Texture2D(int width, int height) {
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

		public void Apply() { }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material : Object {
		public Color color;
	}

	public static class Screen {
		public static int width = 800, height = 600;
		public static bool showCursor;
	}

	public static class Application {
		public static bool quit;

		public static void Quit() => quit = true;
	}
}

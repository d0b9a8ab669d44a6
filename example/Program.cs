// The start: it does Unity's part for the game's scripts. It registers the scenes (Scenes.cs), starts the
// boot scene, steps the frame loop and reads the player's taps, one command a line, until the input ends;
// after each command it prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	const float Frame = 1f / 60;

	public static void Main(string[] args) {
		Start(args.Length == 2 ? int.Parse(args[0]) : 640, args.Length == 2 ? int.Parse(args[1]) : 960);
		string line;
		while ((line = Console.ReadLine()) != null) {
			Command(line);
		}
	}

	public static void Start(int width, int height) {
		Engine.Reset(width, height);
		Scenes.Register();
		Engine.Load("Init");
		Wait(Frame);
		Show();
	}

	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 3 && words[0] == "tap") {
			GameObject target = Engine.Objects.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy);
			if (target == null) {
				Console.WriteLine("No " + words[1] + " on the screen");
				return;
			}
			if (!target.SendMessage(words[2])) Console.WriteLine(words[1] + " has no " + words[2]);
			Wait(Frame);
		} else if (words.Length == 2 && words[0] == "pick") {
			UIPopupList popup = Engine.Objects.Select(o => o.GetComponent<UIPopupList>()).FirstOrDefault(p => p != null && p.gameObject.activeInHierarchy);
			if (popup == null || !popup.items.Contains(words[1])) {
				Console.WriteLine("No " + words[1] + " to pick");
				return;
			}
			popup.value = words[1];
			Wait(Frame);
		} else if (words.Length == 2 && words[0] == "wait") {
			Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
		} else {
			Console.WriteLine("Commands: tap OBJECT MESSAGE, pick VALUE, wait SECONDS");
			return;
		}
		Show();
	}

	static void Wait(float seconds) {
		string scene = Engine.LoadedScene;
		for (int i = Math.Max(1, (int)Math.Round(seconds / Frame)); i > 0; i--) {
			Engine.Step(Frame);
		}
		// a scene loaded at the end of the last frame starts in the next one
		if (Engine.LoadedScene != scene) Engine.Step(Frame);
	}

	// The right cell of the row to tap next, or null.
	public static Cell NextCell() {
		FieldInfo open = typeof(Managers).GetField("openCellList", BindingFlags.NonPublic | BindingFlags.Instance);
		return Managers.Self == null ? null : ((List<Cell>)open.GetValue(Managers.Self)).FirstOrDefault();
	}

	static void Show() {
		Console.WriteLine("scene: " + Engine.LoadedScene);
		List<GameObject> showing = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Cell>() == null).ToList();
		Console.WriteLine("showing: " + string.Join(", ", showing.Where(o => o.GetComponent<UILabel>() == null).Select(Describe)));
		foreach (UILabel label in showing.Select(o => o.GetComponent<UILabel>()).Where(l => l != null)) {
			Console.WriteLine("  " + label.gameObject.name + ": " + label.text);
		}
		if (Engine.LoadedScene != "MainLogic") return;
		Cell next = NextCell();
		var rows = Engine.Objects.Where(o => o.activeInHierarchy && o.transform.parent == Managers.Self.cellParent)
			.Select(o => o.GetComponent<Cell>()).Where(c => c != null)
			.GroupBy(c => Math.Round(c.transform.localPosition.y)).OrderByDescending(row => row.Key);
		foreach (var row in rows) {
			Console.WriteLine((row.Contains(next) ? "> " : "  ") + string.Join(" ", row.OrderBy(c => c.transform.localPosition.x).Select(c => c.gameObject.name + ":" + c.label.text)));
		}
	}

	static string Describe(GameObject o) {
		UISprite sprite = o.GetComponent<UISprite>();
		Vector3 at = o.transform.position;
		return sprite == null ? o.name : string.Format(CultureInfo.InvariantCulture, "{0} {1}x{2} at {3:0},{4:0}", o.name, sprite.width, sprite.height, at.x, at.y);
	}
}

// The start: does Unity's part for the game's scripts. It builds the scenes, runs the frame loop, turns each input
// line into a tap, a contact, a drag, a wait or a key, and prints what the HUD shows after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Usage = "commands: tap NAME [VALUE], touch NAME, land NAME, drag DX DY, wait SECONDS, key NAME";

	public static void Main()
	{
		Scenes.StartGame();
		Show("started");
		Scenes.OpenLevel("Beach", "1");
		Host.Frame(1f / 60f);
		Show("Beach 1");
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			bool done;
			// A handler that reads the tapped button's value as a number throws on a bad one.
			try { done = Run(words); }
			catch (FormatException) { done = false; }
			if (done) Show(line.Trim());
			else Console.WriteLine(Usage);
		}
		if (Application.isQuitting) Console.WriteLine("the game quit");
	}

	// Runs one command; false if it is none, or names no such button, object or key, or gives a bad number.
	static bool Run(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : null;
		float x, y;
		switch (words[0])
		{
			case "tap": return arg != null && Scenes.Tap(arg, words.Length > 2 ? words[2] : null);
			case "touch": return words.Length == 2 && Scenes.Touch(arg);
			case "land": return words.Length == 2 && Scenes.Land(arg);
			case "drag":
				if (words.Length != 3 || !Number(arg, out x) || !Number(words[2], out y)) return false;
				Scenes.Drag(x, y);
				return true;
			case "wait":
				if (words.Length != 2 || !Number(arg, out x)) return false;
				Host.Run(x);
				return true;
			case "key":
				string name = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(n => n.Equals(arg, StringComparison.OrdinalIgnoreCase));
				if (words.Length != 2 || name == null) return false;
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name));
				Host.Frame(1f / 60f);
				return true;
		}
		return false;
	}

	static bool Number(string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// The texts of the active labels, and the panels on screen (active, and at y 0 where they slide in).
	static void Show(string after)
	{
		Console.WriteLine("== " + after + " (scene " + Application.loadedLevel + ")");
		List<string> labels = new List<string>();
		foreach (UILabel label in AllActive<UILabel>())
			if (!string.IsNullOrEmpty(label.text)) labels.Add(label.name + ": " + label.text);
		Console.WriteLine("labels: " + string.Join(" | ", labels));
		hud h = hud.Manager;
		if (!h) return;
		List<string> panels = new List<string>();
		foreach (GameObject p in new[] { h.warningPanel, h.extrapanel, h.confirmPanel, h.premiumPanel, h.EndScreenObj, h.ZoneScreenObj, h.skipPanel, h.oxygenPanel })
			if (p && p.transform.localPosition.y == 0f) panels.Add(p.name);
		foreach (GameObject p in h.gameoverPanel.Concat(h.pausePanel).Concat(new[] { h.tutorialPanel, h.PanelBG }))
			if (p && p.activeInHierarchy) panels.Add(p.name);
		Console.WriteLine("panels: " + string.Join(", ", panels));
		string stars = h.gameoverPanel[0].activeSelf ? "stars: " + string.Join(" ", h.StarsObj.Select(s => s.enabled ? "*" : "-")) + "; " : "";
		Console.WriteLine(stars + "total points " + Game.Manager.totalpoints + ", koinz " + Game.Manager.totalkoinz);
	}

	static IEnumerable<T> AllActive<T>() where T : Component
	{
		foreach (GameObject go in Host.objects)
			if (go.activeInHierarchy && go.GetComponent<T>()) yield return go.GetComponent<T>();
	}
}

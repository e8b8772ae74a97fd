// The start: does Unity's part for the game's scripts. It builds the scenes, runs the frame loop, turns each input
// line into a tap, a contact, a wait or a key, and prints what the HUD shows after it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.StartGame();
		Show("started");
		Scenes.OpenLevel("Beach", "1");
		Show("Beach 1");
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "tap": Scenes.Tap(arg); break;
				case "touch": Scenes.Touch(arg); break;
				case "wait": Host.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "key": Host.PressKey(KeyCode.Escape); Host.Frame(1f / 60f); break;
				case "": continue;
				default: Console.WriteLine("commands: tap NAME, touch NAME, wait SECONDS, key escape"); continue;
			}
			Show(line.Trim());
		}
		if (Application.isQuitting) Console.WriteLine("the game quit");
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

using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The commands that play the engine's part: time passing, touches, button clicks, and what the
/// screen shows, one line at a time.
/// </summary>
public static class Commands
{
	const string usage = "commands: wait S | swipe up|down|left|right | click OBJECT METHOD [ARG] | show | texts OBJECT | pause | quit";

	/// <summary>Runs one command line; false once the program should end.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		// A typed mistake is reported and the next command taken, as Unity logs a failed call.
		try
		{
			return execute(words);
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine(e.Message + " " + usage);
			return true;
		}
	}

	static bool execute(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "swipe":
				swipe(words[1]);
				break;
			case "click":
				click(words[1], words[2]);
				break;
			case "show":
				Console.WriteLine(Scenes.sceneManager == null ? "the game scene is not loaded yet" : show());
				break;
			case "texts":
				GameObject target = GameObject.Find(words[1]);
				if (target == null)
					Console.WriteLine("no active object " + words[1]);
				else
					foreach (Text text in texts(target.transform))
						Console.WriteLine(text.name + ": " + text.text);
				break;
			case "pause":
				Engine.Pause();
				break;
			case "quit":
				Engine.Quit();
				return false;
			default:
				Console.WriteLine(usage);
				break;
		}
		return true;
	}

	// Touches the centre, drags a fifth of the screen width that way, and lets go: three frames.
	// Like a finger, the drag is never exactly on the axis: it wanders one pixel across it.
	static void swipe(string direction)
	{
		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
		float d = Screen.width / 5;
		Vector2 drag = direction == "up" ? new Vector2(1, d) : direction == "down" ? new Vector2(1, -d)
			: direction == "left" ? new Vector2(-d, 1) : direction == "right" ? new Vector2(d, 1) : throw new FormatException("no direction " + direction + ".");
		Input.SetTouch(true, centre);
		Engine.Frame();
		Input.SetTouch(true, centre + drag);
		Engine.Frame();
		Input.SetTouch(false, centre + drag);
		Engine.Frame();
	}

	// What a button does: sends its method, with the argument if it has one, to the object.
	static void click(string name, string rest)
	{
		string[] parts = rest.Split(' ', 2);
		// A button may call a script on an object that is hidden, so hidden objects count too.
		GameObject target = GameObject.Find(name) ?? Array.Find(Engine.SceneObjects(), go => go.name == name);
		if (target == null)
		{
			Console.WriteLine("no object " + name);
			return;
		}
		object arg = null;
		if (parts.Length > 1)
			arg = GameObject.Find(parts[1]) ?? (object)parts[1];
		target.SendMessage(parts[0], arg);
	}

	public static string show()
	{
		int world = Scenes.background.getCurrentBG();
		return "state=" + Scenes.sceneManager.getState() + " score=" + Scenes.blob.getSCORE() + " swipes=" + Scenes.blob.getSwipes()
			+ " diamonds=" + PlayerPrefs.GetInt("LIVES") + " high=" + PlayerPrefs.GetInt("HIGHSCORE")
			+ " world=" + world + " (" + Scenes.background.getBgNameFromBgNumber(world) + ")"
			+ " unlocked=" + Scenes.background.getCurrentLevelsUnlockedForBG() + " label=\"" + Scenes.ui.lbl_Score.text + "\""
			+ " blob-matches=" + matchingWall();
	}

	// The wall the blob's colour matches, by where it stands, as a player would see it.
	static string matchingWall()
	{
		foreach (GameObject wall in Scenes.walls.wallArray)
			if (wall != null && wall.GetComponent<Renderer>().material.color == Scenes.blob.getColor())
			{
				Vector3 p = wall.transform.position;
				return Math.Abs(p.x) > Math.Abs(p.y) ? (p.x > 0 ? "right" : "left") : (p.y > 0 ? "up" : "down");
			}
		return "none";
	}

	// The object's own Text, then those of its shown children, depth first.
	static System.Collections.Generic.List<Text> texts(Transform parent)
	{
		System.Collections.Generic.List<Text> found = new System.Collections.Generic.List<Text>();
		Text text = parent.GetComponent<Text>();
		if (text != null)
			found.Add(text);
		foreach (Transform child in parent)
			if (child.gameObject.activeInHierarchy)
				found.AddRange(texts(child));
		return found;
	}
}

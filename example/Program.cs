/*
 * A console front end plays the game one typed command at a time. Start loads the menu scene, runs
 * one frame and prints it; Run first runs an idle frame, then turns the command into mouse-input
 * frames, a zoom frame or a reflected call on the EventManager component, and prints the result.
 * Show prints either the button labels that the last frame drew or, when a Background object
 * exists, a 19×19 text board with status lines. Commands share the static Input fields,
 * Host.objects, GUI.drawn and Application.pendingLevel, so each one depends on the frames before
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The engine's part of the host: runs the frames, hands on what the player types as input and
// prints what the screen shows.
public static class Player
{
	/// <summary>
	/// Maps command words to method names that Run looks up on EventManager by reflection and calls
	/// with no arguments.
	/// </summary>
	static readonly Dictionary<string, string> EVENTS = new Dictionary<string, string> {
		{ "up", "OnEventUpArrow" }, { "down", "OnEventDownArrow" }, { "left", "OnEventLeftArrow" },
		{ "right", "OnEventRightArrow" }, { "set", "OnEventSetArrow" }, { "back", "OnEventBack" },
		{ "reset", "OnEventReset" }, { "exit", "OnEventExit" }
	};

	/// <summary>
	/// Build index 0 is the menu; the frame lets OnGUI fill GUI.drawn, so the printout is that
	/// frame's button labels.
	/// </summary>
	public static string Start()
	{
		Scenes.Load(0);
		Host.RunFrame();
		return Show("");
	}

	// One frame with this input; a level asked for in it is loaded and its first frame run.
	static void Frame(float fX, float fY, bool bDown, bool bHeld, bool bUp, float fScroll)
	{
		Input.mousePosition = new Vector3(fX, fY, 0);
		Input.mouseDown = bDown;
		Input.mouseHeld = bHeld;
		Input.mouseUp = bUp;
		Input.scrollWheel = fScroll;
		Host.RunFrame();
		// Cleared after the frame so a press or scroll counts in one frame only and the next frame
		// sees the button up.
		Input.mouseDown = Input.mouseHeld = Input.mouseUp = false;
		Input.scrollWheel = 0;
		// LoadLevel only records the level; loading it here and running its first frame lets the
		// new scene's Start and OnGUI run before Show prints it.
		if (Application.pendingLevel != null) {
			Scenes.Load(Application.pendingLevel);
			Host.RunFrame();
		}
	}

	/// <summary>
	/// GUI.Button reports a press only in a frame with the mouse released inside its rect, so the
	/// up frame is the one that clicks.
	/// </summary>
	static void Click(float fX, float fY)
	{
		Frame(fX, fY, true, false, false, 0);
		Frame(fX, fY, false, false, true, 0);
	}

	public static string Run(string line)
	{
		// The frames that ran while the player typed: time passes in them before the input.
		Frame(Input.mousePosition.x, Input.mousePosition.y, false, false, false, 0);
		// Counters are read before the command so that only sounds and vibrations caused by this
		// command are noted.
		int nSounds = Host.sounds, nVibrations = Host.vibrations;
		// Split on single spaces: "click  3 4" gives four words and falls through to the command
		// list.
		string[] w = line.Trim().Split(' ');
		string strNote = "";
		float fX = Input.mousePosition.x, fY = Input.mousePosition.y;
		GameObject pEvents = GameObject.Find("EventManager");

		// X and Y are screen pixels with y counted from the bottom, as mousePosition is; a number
		// float.Parse rejects throws.
		if (w[0] == "click" && w.Length == 3)
			Click(float.Parse(w[1]), float.Parse(w[2]));
		else if (w[0] == "press" && w.Length > 1) {
			// The label is the whole rest of the line after "press ", so labels with spaces work;
			// with no match Find returns a pair whose Key is null.
			KeyValuePair<string, Rect> pButton = GUI.drawn.Find(b => b.Key == line.Trim().Substring(6));
			// A found button is clicked at its centre, with GUI's top-down y flipped: "AI Mode" at
			// (10, 10, 100, 30) is clicked at (60, 640 − 10 − 15 = 615).
			if (pButton.Key == null)
				strNote = "no button " + line.Trim().Substring(6) + "\n";
			else
				Click(pButton.Value.x + pButton.Value.width / 2, Screen.height - pButton.Value.y - pButton.Value.height / 2);
		}
		else if (w[0] == "drag" && w.Length == 5) {
			// Down at the start point, held at the end point, then released there: three frames.
			Frame(float.Parse(w[1]), float.Parse(w[2]), true, false, false, 0);
			Frame(float.Parse(w[3]), float.Parse(w[4]), false, true, false, 0);
			Frame(float.Parse(w[3]), float.Parse(w[4]), false, false, true, 0);
		}
		else if (w[0] == "zoom" && w.Length == 2)
			Frame(fX, fY, false, false, false, w[1] == "in" ? 0.1f : -0.1f);
		else if (EVENTS.ContainsKey(w[0])) {
			// Find returns only active objects, so "back" is refused while ButtonBack is hidden,
			// as it is when no EventManager exists.
			if (pEvents == null || (w[0] == "back" && GameObject.Find("ButtonBack") == null))
				strNote = "no " + w[0] + " button shown\n";
			else
				typeof(EventManager).GetMethod(EVENTS[w[0]]).Invoke(pEvents.GetComponent<EventManager>(), null);
			// Runs whether or not the call was made, so the printout shows the state after one
			// more frame.
			Frame(fX, fY, false, false, false, 0);
		}
		else if (w[0] == "")
			Frame(fX, fY, false, false, false, 0);
		else
			strNote = "commands: click X Y, press LABEL, drag X1 Y1 X2 Y2, zoom in|out, up, down, left, right, set, back, reset, exit\n";

		if (Host.sounds > nSounds)
			strNote += "sound\n";
		if (Host.vibrations > nVibrations)
			strNote += "vibrate\n";
		return Show(strNote);
	}

	/// <summary>
	/// Throws if the object is missing or inactive; only the game-scene branch of Show calls it.
	/// </summary>
	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteText>().Text;
	}

	static string Show(string strNote)
	{
		StringBuilder pOut = new StringBuilder();
		GameObject pBack = GameObject.Find("Background");
		// No Background means a menu scene, so only the last frame's buttons are listed.
		if (pBack == null) {
			foreach (KeyValuePair<string, Rect> pButton in GUI.drawn)
				pOut.Append("[" + pButton.Key + "] ");
			return pOut.Append("\n").Append(strNote).ToString();
		}

		// Board points as the background's grid lays them: 51/1024 of its size apart, one space in.
		PackedSprite pSprite = pBack.GetComponent<PackedSprite>();
		// With the game scene's 20-unit background at scale 1, points are 20 × 51 / 1024 =
		// 0.99609375 apart and point 0 lies at −10 + 0.996 = −9.0039.
		float fSpaceX = pSprite.width * pBack.transform.localScale.x * 51 / 1024;
		float fSpaceY = pSprite.height * pBack.transform.localScale.y * 51 / 1024;
		float fStartX = pBack.transform.position.x - pSprite.width * pBack.transform.localScale.x / 2 + fSpaceX;
		float fStartY = pBack.transform.position.y - pSprite.height * pBack.transform.localScale.y / 2 + fSpaceY;
		char[,] cBoard = new char[19, 19];
		int nCursorX = -1, nCursorY = -1;
		foreach (GameObject pObject in Host.objects) {
			// Rounds to the nearest point: an object at x = 0 gives (0 + 9.0039) / 0.9961 ≈ 9.04,
			// so column 9.
			int nX = (int)Math.Round((pObject.transform.position.x - fStartX) / fSpaceX);
			int nY = (int)Math.Round((pObject.transform.position.y - fStartY) / fSpaceY);
			// Prefixes match clones too, since Instantiate names them "StoneBlack(Clone)"; an
			// object later in Host.objects overwrites an earlier mark on the same point.
			char cMark = pObject.name.StartsWith("StoneBlack") ? 'X' : pObject.name.StartsWith("StoneWhite") ? 'O'
				: pObject.name.Contains("Flare") ? '*' : ' ';
			if (pObject.name == "CursorSquare") {
				nCursorX = nX;
				nCursorY = nY;
			}
			else if (cMark != ' ' && nX >= 0 && nX < 19 && nY >= 0 && nY < 19)
				cBoard[nX, nY] = cMark;
		}

		pOut.Append("    0 1 2 3 4 5 6 7 8 9 0 1 2 3 4 5 6 7 8\n");
		// Rows run from 18 down so that higher y prints higher, as on screen.
		for (int nY = 18; nY >= 0; nY--) {
			// The prefix is four characters, so column nX is at 4 + 2·nX and the brackets replace
			// the spaces beside it: cursor column 9 puts '[' at 21 and ']' at 23.
			StringBuilder pRow = new StringBuilder(nY.ToString().PadLeft(2) + "  ");
			for (int nX = 0; nX < 19; nX++)
				pRow.Append(cBoard[nX, nY] == '\0' ? '.' : cBoard[nX, nY]).Append(' ');
			if (nY == nCursorY && nCursorX >= 0 && nCursorX < 19) {
				pRow[3 + 2 * nCursorX] = '[';
				pRow[5 + 2 * nCursorX] = ']';
			}
			// TrimEnd removes the trailing space unless a bracket for column 18 ends the row.
			pOut.Append(pRow.ToString().TrimEnd()).Append("\n");
		}

		Camera pCamera = Camera.main;
		pOut.Append("Sign: " + Text("signboard1") + "\n");
		pOut.Append(Text("TimeCheck") + "   " + Text("WinerLooser") + "   " + Text("BackCount") + "\n");
		pOut.Append("Back: " + (GameObject.Find("ButtonBack") != null ? "shown" : "hidden") + "\n");
		pOut.Append("Camera: size " + pCamera.orthographicSize + " at (" + pCamera.transform.position.x + ", "
			+ pCamera.transform.position.y + ", " + pCamera.transform.position.z + ")\n");
		pOut.Append("Intro: " + (GameObject.Find("Intro") != null ? "shown" : "hidden") + "\n");
		return pOut.Append(strNote).ToString();
	}
}

public static class Program
{
	public static void Main()
	{
		// Prints the menu, then echoes each input line with "> " before its result, until standard
		// input ends.
		Console.Write(Player.Start());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Console.Write(Player.Run(line));
		}
	}
}

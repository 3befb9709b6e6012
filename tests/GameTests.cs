/*
 * xUnit tests play through Player's commands and check its printed screen and the saved data. Game
 * starts a fresh save and mode; Click, At, Count and Line turn board points into pixels and read
 * marks and status lines back. Board rebuilds an OmokAI from the screen so Step and PlayOut can
 * play black with the game's own move choice until someone wins. All tests share static scene,
 * timer and PlayerPrefs state, so they run one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// The game keeps static state (TimerManager, PlayerPrefs, the scene), so no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs, played through the example's scenes and commands as a player plays them.
public class GameTests
{
	// A new save, the menu, New Game, then "AI Mode" or "Stage n".
	static string Game(string strMode)
	{
		// A game left open is left as a player leaves it, which clears the timer.
		if (GameObject.Find("EventManager") != null)
			Player.Run("exit");
		// A fresh save, so no record or option from another test carries over.
		PlayerPrefs.DeleteAll();
		Player.Start();
		Player.Run("press New Game");
		return Player.Run("press " + strMode);
	}

	static string Click(int nX, int nY)
	{
		// Points are 31.875 px apart (0.99609375 units × 32 px) and point 0 is at 480 − 288.125 ≈
		// 192 by 320 − 288.125 ≈ 32, so point (9, 9) is clicked at (478.875, 318.875).
		return Player.Run("click " + (192 + 31.875 * nX) + " " + (32 + 31.875 * nY));
	}

	// The mark printed at a board point: '.', 'X', 'O' or '*'.
	static char At(string strScreen, int nX, int nY)
	{
		return strScreen.Split('\n')[19 - nY][4 + 2 * nX];
	}

	static int Count(string strScreen, char cMark)
	{
		// Only the 19 board rows are counted, not the header or status lines.
		return strScreen.Split('\n').Skip(1).Take(19).Sum(l => l.Count(c => c == cMark));
	}

	static string Line(string strScreen, string strStart)
	{
		// Throws when no line has the prefix, as on menu screens.
		return strScreen.Split('\n').First(l => l.StartsWith(strStart));
	}

	static void SetOption(string strSound, string strVibration)
	{
		// Writes the options straight into the save; a game started afterwards picks them up.
		StageData[] pStageData = DataModeler.LoadStages();
		pStageData[0].sound = strSound;
		pStageData[0].vibration = strVibration;
		DataModeler.SaveStages(pStageData);
	}

	// The game's own AI on the stones of the screen.
	static OmokAI Board(string strScreen)
	{
		// 'O' becomes white (1); any other mark, including a '*' drawn over a stone, becomes black
		// (0).
		OmokAI pAI = new OmokAI();
		for (int i = 0; i < 361; i++)
			if (At(strScreen, i % 19, i / 19) != '.')
				pAI.SetPosition(i % 19, i / 19, At(strScreen, i % 19, i / 19) == 'O' ? 1 : 0);
		return pAI;
	}

	// One black move, as the game's own AI would play black, or the first allowed point; null when none is left.
	static string Step(string strScreen)
	{
		OmokAI pAI = Board(strScreen);
		pAI.isProphecy(0, 1);
		int nPoint = pAI.getNextX + pAI.getNextY * 19;
		// The AI's point is dropped when none was found, it is taken, or it would make a double
		// three; then the first empty point in index order that is not a double three for black is
		// used.
		if (pAI.getNextX < 0 || At(strScreen, nPoint % 19, nPoint / 19) != '.' || pAI.isDoubleThree(nPoint % 19, nPoint / 19, 0) > 1)
			nPoint = Enumerable.Range(0, 361).FirstOrDefault(p => At(strScreen, p % 19, p / 19) == '.' && pAI.isDoubleThree(p % 19, p / 19, 0) < 2, -1);
		return nPoint < 0 ? null : Click(nPoint % 19, nPoint / 19);
	}

	// Black plays on until the sign tells who won, or the board is full.
	static string PlayOut(string strScreen)
	{
		// Each pass keeps the current screen; the loop ends when the sign shows a winner or Step
		// finds no point.
		for (string strNext = strScreen; strNext != null; strNext = Line(strNext, "Sign").Contains("wins") ? null : Step(strNext))
			strScreen = strNext;
		return strScreen;
	}

	[Fact]
	public void MenuOpensTheStageList()
	{
		PlayerPrefs.DeleteAll();
		// Option and End Game are expected to leave the menu as it was.
		Assert.Equal("[New Game] [Option] [End Game] ", Player.Start().Split('\n')[0]);
		Assert.StartsWith("[New Game]", Player.Run("press Option"));
		Assert.StartsWith("[New Game]", Player.Run("press End Game"));
		Assert.StartsWith("[AI Mode] [Stage 1]", Player.Run("press New Game"));
	}

	[Fact]
	public void StageListStartsTheChosenGame()
	{
		string s = Game("Stage 4");
		Assert.Equal("XXOO", "" + At(s, 9, 8) + At(s, 9, 10) + At(s, 10, 9) + At(s, 8, 9));
		Assert.Equal(4, Count(s, 'X') + Count(s, 'O'));
		Assert.Equal("1", DataModeler.LoadStages()[0].mode);
		// The stage choice is saved zero-based, so Stage 4 is stored as "3".
		Assert.Equal("3", DataModeler.LoadStages()[0].current);
		Player.Run("exit");
		Assert.Equal(0, Count(Player.Run("press AI Mode"), 'O'));
		Assert.Equal("0", DataModeler.LoadStages()[0].mode);
		Player.Run("exit");
		Player.Run("press New Game");
		Assert.StartsWith("[New Game]", Player.Run("press Back"));
	}

	[Fact]
	public void BlackMoveGetsWhitesAnswer()
	{
		string s = Game("AI Mode");
		Assert.Equal('[', s.Split('\n')[10][21]);
		Player.Run("up");
		Player.Run("right");
		s = Player.Run("set");
		Assert.Equal('X', At(s, 10, 10));
		Assert.Equal(1, Count(s, 'O'));
		Assert.Contains("\nsound\n", s);
		Assert.Equal("Sign: Black's turn", Line(s, "Sign"));
		// The sleep lets the timer pass 0.0 before the next frame.
		Thread.Sleep(150);
		Assert.DoesNotMatch("Time : 0.0 ", Player.Run(""));
		s = Click(3, 3);
		Assert.Equal('X', At(s, 3, 3));
		Assert.Equal(2, Count(s, 'O'));

		// With the sound off in the save, the next game lays its stones in silence.
		SetOption("0", "1");
		Player.Run("exit");
		Player.Run("press New Game");
		Player.Run("press AI Mode");
		Assert.DoesNotContain("sound", Click(3, 3));
	}

	[Fact]
	public void RefusedMovesLayNothing()
	{
		Game("AI Mode");
		string s = Click(9, 9);
		// Black's only stone is at (9, 9), so the first 'O' is white's reply; clicking it must be
		// refused with no new black stone.
		int nWhite = Enumerable.Range(0, 361).First(i => At(s, i % 19, i / 19) == 'O');
		s = Click(nWhite % 19, nWhite / 19);
		Assert.Equal("Sign: Point taken", Line(s, "Sign"));
		Assert.Contains("\nvibrate\n", s);
		Assert.Equal(1, Count(s, 'X'));

		// Play on until black has a point that makes two open threes.
		int nPoint = -1;
		// Up to 40 games, each reset, play on until some empty point would give black two open
		// threes.
		for (int nGame = 0; nGame < 40 && nPoint < 0; nGame++, s = Player.Run("reset")) {
			for (; s != null && !Line(s, "Sign").Contains("wins") && nPoint < 0; s = nPoint < 0 ? Step(s) : s) {
				OmokAI pAI = Board(s);
				nPoint = Enumerable.Range(0, 361).FirstOrDefault(p => At(s, p % 19, p / 19) == '.' && pAI.isDoubleThree(p % 19, p / 19, 0) > 1, -1);
			}
			if (nPoint >= 0) {
				int nBlack = Count(s, 'X');
				s = Click(nPoint % 19, nPoint / 19);
				Assert.Equal("Sign: Double three", Line(s, "Sign"));
				Assert.Contains("\nvibrate\n", s);
				Assert.Equal(nBlack, Count(s, 'X'));
			}
		}
		Assert.True(nPoint >= 0);

		// With the vibration off in the save, a refused move is silent.
		SetOption("1", "0");
		Player.Run("exit");
		Player.Run("press New Game");
		Player.Run("press AI Mode");
		Click(9, 9);
		Assert.DoesNotContain("vibrate", Click(9, 9));
	}

	static int[] Tally(string strScreen)
	{
		// Reads the three numbers of the "N (a/b)" part of the Time line; throws if it has none.
		return Regex.Matches(Line(strScreen, "Time"), @"(\d+) \((\d+)/(\d+)\)")[0].Groups.Cast<Group>().Skip(1)
			.Select(g => int.Parse(g.Value)).ToArray();
	}

	[Fact]
	public void FiveInARowEndsTheGame()
	{
		string s = Game("AI Mode");
		bool bBlackWon = false, bWhiteWon = false;
		for (int nGame = 0; nGame < 40 && !(bBlackWon && bWhiteWon); nGame++, s = Player.Run("reset")) {
			int[] nBefore = Tally(s);
			s = PlayOut(s);
			if (!Line(s, "Sign").Contains("wins"))
				continue;
			bool bBlack = Line(s, "Sign") == "Sign: Black wins";
			Assert.Equal(5, Count(s, '*'));
			int[] nAfter = Tally(s);
			// A win adds one to the first number and one to the black or white count, by the
			// winner.
			Assert.Equal(new int[] { nBefore[0] + 1, nBefore[1] + (bBlack ? 1 : 0), nBefore[2] + (bBlack ? 0 : 1) }, nAfter);
			if (bBlack && !bBlackWon)
				Assert.Equal("AI Mode : " + Line(s, "Time").Split(' ')[2], DataModeler.LoadStages()[0].aitime);
			bBlackWon |= bBlack;
			bWhiteWon |= !bBlack;

			// The timer has stopped and no stone is laid until reset.
			Thread.Sleep(120);
			int nEmpty = Enumerable.Range(0, 361).First(i => At(s, i % 19, i / 19) == '.');
			string strAfter = Click(nEmpty % 19, nEmpty / 19);
			Assert.Equal(Line(s, "Time"), Line(strAfter, "Time"));
			Assert.Equal('.', At(strAfter, nEmpty % 19, nEmpty / 19));
		}
		Assert.True(bBlackWon && bWhiteWon);
	}

	[Fact]
	public void FasterWinKeepsTheRecord()
	{
		Game("AI Mode");
		// SaveStage is called directly with set time texts; 5.0, then 3.0, then 4.0 must leave 3.0
		// as the record.
		GameController pGame = GameObject.Find("GameController").GetComponent<GameController>();
		SpriteText pTime = GameObject.Find("TimeCheck").GetComponent<SpriteText>();
		foreach (string strTime in new string[] { "5.0", "3.0", "4.0" }) {
			pTime.Text = "Time : " + strTime;
			pGame.SaveStage();
		}
		Assert.Equal("AI Mode : 3.0", DataModeler.LoadStages()[0].aitime);

		Player.Run("exit");
		Player.Run("press New Game");
		Player.Run("press Stage 15");
		pGame = GameObject.Find("GameController").GetComponent<GameController>();
		pTime = GameObject.Find("TimeCheck").GetComponent<SpriteText>();
		// On Stage 15, 8.1 then 9.0 must keep 8.1 and mark the stage cleared.
		foreach (string strTime in new string[] { "8.1", "9.0" }) {
			pTime.Text = "Time : " + strTime;
			pGame.SaveStage();
		}
		Assert.Equal("1", DataModeler.LoadStages()[0].stage15clear);
		Assert.Equal("Stage15 : 8.1", DataModeler.LoadStages()[0].stage15time);
	}

	[Fact]
	public void BackTakesBackThreeTurns()
	{
		string s = Game("AI Mode");
		// Each back must remove black's stone and white's reply and lower the count from 3; after
		// three, the button is hidden and Run refuses the command.
		for (int i = 1; i <= 3; i++) {
			Click(9, 9);
			s = Player.Run("back");
			Assert.Equal(0, Count(s, 'X') + Count(s, 'O'));
			Assert.EndsWith("BACK (" + (3 - i) + ")", Line(s, "Time"));
		}
		Assert.Equal("Back: hidden", Line(s, "Back"));
		Assert.Contains("no back button shown", Player.Run("back"));
	}

	[Fact]
	public void ResetClearsTheGame()
	{
		string s = Game("AI Mode");
		Click(9, 9);
		Player.Run("back");
		Click(9, 9);
		Player.Run("up");
		Thread.Sleep(150);
		s = Player.Run("reset");
		Assert.Equal(0, Count(s, 'X') + Count(s, 'O'));
		Assert.StartsWith("Time : 0.0 ", Line(s, "Time"));
		Assert.EndsWith("BACK (3)", Line(s, "Time"));
		Assert.Equal("Back: shown", Line(s, "Back"));
		Assert.Equal('[', s.Split('\n')[10][21]);

		// Resetting a stage restores that stage's starting stones.
		s = Game("Stage 4");
		Click(3, 3);
		s = Player.Run("reset");
		Assert.Equal("XXOO", "" + At(s, 9, 8) + At(s, 9, 10) + At(s, 10, 9) + At(s, 8, 9));
		Assert.Equal(4, Count(s, 'X') + Count(s, 'O'));
	}

	[Fact]
	public void ExitReturnsToTheModesList()
	{
		Game("AI Mode");
		Assert.StartsWith("[New Game]", Player.Run("exit"));
		Game("Stage 2");
		Assert.StartsWith("[AI Mode]", Player.Run("exit"));
	}

	[Fact]
	public void WheelZoomsAndDragPans()
	{
		string s = Game("AI Mode");
		// At size 10 a drag is expected to leave the camera alone; at size 5 a 100 px drag covers
		// 100 × 10 / 640 = 1.5625 units and the camera is expected to move −0.78125 on each axis.
		s = Player.Run("drag 480 320 580 420");
		Assert.Equal("Camera: size 10 at (0, 0, -1001)", Line(s, "Camera"));
		Assert.Equal("Camera: size 5 at (0, 0, -1001)", Line(Player.Run("zoom in"), "Camera"));
		Assert.Equal("Camera: size 5 at (-0.78125, -0.78125, -1001)", Line(Player.Run("drag 480 320 580 420"), "Camera"));
		Assert.Equal("Camera: size 5 at (-7.8, -5, -1001)", Line(Player.Run("drag 900 600 880 580"), "Camera"));
		s = Player.Run("zoom out");
		Assert.Equal("Camera: size 10 at (0, 0, -1001)", Line(s, "Camera"));
		Assert.Equal(0, Count(s, 'X'));
	}

	[Fact]
	public void StagesLayTheirStonesAndAWinClearsOne()
	{
		// Expected stone counts of stages 1 to 15; stages 1 to 8 have two black stones.
		int[] nStones = { 4, 4, 4, 4, 4, 4, 4, 4, 4, 3, 4, 4, 4, 10, 5 };
		string s = Game("Stage 1");
		for (int i = 1; i <= 15; i++) {
			Player.Run("exit");
			s = Player.Run("press Stage " + i);
			Assert.Equal(i <= 8 ? 2 : 0, Count(s, 'X'));
			Assert.Equal(nStones[i - 1] - Count(s, 'X'), Count(s, 'O'));
		}

		Player.Run("exit");
		s = Player.Run("press Stage 1");
		for (int nGame = 0; nGame < 40 && Line(s, "Sign") != "Sign: Black wins"; nGame++)
			s = PlayOut(Player.Run("reset"));
		Assert.Equal("1", DataModeler.LoadStages()[0].stage1clear);
		Assert.Equal("Stage1 : " + Line(s, "Time").Split(' ')[2], DataModeler.LoadStages()[0].stage1time);
	}

	[Fact]
	public void SaveOutlivesTheProgram()
	{
		PlayerPrefs.DeleteAll();
		// Runs the built example as its own process on the same working directory; closing its
		// input ends its loop.
		Process pExample = Process.Start(new ProcessStartInfo("dotnet", "\"" + typeof(Player).Assembly.Location + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false });
		pExample.StandardInput.Write("press New Game\npress Stage 4\n");
		pExample.StandardInput.Close();
		Assert.Contains("[AI Mode]", pExample.StandardOutput.ReadToEnd());
		pExample.WaitForExit();
		Assert.DoesNotContain("Stage4", File.ReadAllText("PlayerPrefs.txt"));

		// This program starts the game scene on the save that the other one left.
		Scenes.Load("game");
		string s = Player.Run("");
		Assert.Equal("XXOO", "" + At(s, 9, 8) + At(s, 9, 10) + At(s, 10, 9) + At(s, 8, 9));

		// Serialized bytes above 127 come back as they were.
		SecureStore.Save("Probe", 200);
		Assert.Equal(200, SecureStore.Load<int>("Probe"));
	}

	[Fact]
	public void TimerTextsShowTimeTallyAndUndos()
	{
		string s = Game("AI Mode");
		Assert.Matches(@"^Time : 0\.0   \d+ \(\d+/\d+\)   BACK \(3\)$", Line(s, "Time"));
		Click(9, 9);
		Thread.Sleep(150);
		s = Line(Player.Run("back"), "Time");
		Assert.Matches(@"^Time : \d+\.\d   \d+ \(\d+/\d+\)   BACK \(2\)$", s);
		Assert.DoesNotMatch("^Time : 0.0 ", s);
	}

	[Fact]
	public void IntroHidesAfterThreeSeconds()
	{
		Assert.Equal("Intro: shown", Line(Game("AI Mode"), "Intro"));
		// The intro is expected to hide after three seconds of frames.
		Thread.Sleep(3100);
		Assert.Equal("Intro: hidden", Line(Player.Run(""), "Intro"));
	}
}

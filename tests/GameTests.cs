/*
 * These tests play the game through Program.Start and Program.Command and check the printed screen
 * along with the state in Managers, WJData and PlayerPrefs. Each test gets a new instance, and its
 * constructor starts from a fresh engine and an empty PlayerPrefs, so no test depends on another.
 * Do runs commands and returns only what they printed. Begin, TapRight and LoseZen combine
 * commands into stretches of play, and At finds cells by how many rows they sit from the next row
 * to tap.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game as the start runs it: the boot scene, then typed commands.
public class GameTests {
	/// <summary>
	/// Console.SetOut swaps the process-wide writer, which is one reason ScriptTests turns off
	/// parallel test runs.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	readonly string boot;

	public GameTests() {
		Console.SetOut(output);
		Program.Start(640, 960);
		// Holds what Start printed: the service init lines and the first menu screen.
		boot = output.ToString();
	}

	string Do(params string[] commands) {
		// The output length before the commands is the cut point, so earlier output, including the
		// boot screen, is left out of what Do returns.
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands) {
			Program.Command(command);
		}
		return output.ToString().Substring(from);
	}

	// Picks 4 rows and the mode, with the tutorial off unless asked for, and waits for the grid.
	string Begin(string mode, bool tutorial = false) {
		// The menu boots with the tutorial On, so one tap turns it off; "wait 1" gives the scene
		// load time to take effect and build the grid.
		if (!tutorial) Do("tap First Button_Tutorial");
		return Do("pick 4", "tap " + mode + " Select", "wait 1");
	}

	// Taps the right cell of the next row, waiting that long after each tap; returns the numbers tapped.
	List<string> TapRight(int times, float wait = 0) {
		List<string> numbers = new List<string>();
		for (int i = 0; i < times; i++) {
			Cell cell = Program.NextCell();
			// The number is read before the tap, because the tap moves the game on and NextCell
			// would then give the following row.
			numbers.Add(cell.label.text);
			Do("tap " + cell.gameObject.name + " Click");
			if (wait > 0) Do("wait " + wait);
		}
		return numbers;
	}

	// A Zen game of that many right taps, ended by a wrong one; returns the screen at its end.
	string LoseZen(int rightTaps) {
		Begin("Zen");
		TapRight(rightTaps);
		// The wrong cell sits in the same row as the right one; the five seconds let the
		// end-of-game sequence finish and the finish panel appear.
		return Do("tap " + WrongCell().gameObject.name + " Click", "wait 5");
	}

	// The cell that shows that number, that many rows above the row to tap next.
	static Cell At(int rowsAbove, string number) {
		Cell next = Program.NextCell();
		// Rows are one cell height plus cellBorderY apart, so a rowsAbove of -1 gives the row just
		// below the next one.
		float y = next.transform.localPosition.y + rowsAbove * (next.Height + Managers.Self.cellBorderY);
		return Engine.Objects.Select(o => o.GetComponent<Cell>())
			.First(c => c != null && c != next && c.gameObject.activeInHierarchy && c.transform.localPosition.y == y && (number == null || c.label.text == number));
	}

	static Cell WrongCell() {
		return At(0, null);
	}

	static GameObject Showing(string name) {
		return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	[Fact]
	public void BootInitialisesTheServicesAndLoadsTheMenu() {
		Assert.Contains("Chartboost: init", boot);
		Assert.Contains("Facebook: init", boot);
		Assert.Contains("scene: First", boot);
		Begin("Zen");
		Assert.Equal("MainLogic", Engine.LoadedScene);
		Assert.NotNull(Showing("EventListener"));
	}

	[Fact]
	public void MenuLaysOutTheModesAndShowsTheSettings() {
		// At 640x960 the three mode buttons are each 315x475 and sit at these exact spots.
		Assert.Contains("Classic 315x475 at -160,-240, Zen 315x475 at 160,-240, Arcade 315x475 at -160,240", boot);
		Assert.Contains("label_Diff: " + WJData.Diff, boot);
		Assert.Contains("label_Tutorial: On", boot);
	}

	[Fact]
	public void TutorialTogglesAndIsSavedWhenAModeIsChosen() {
		Assert.Contains("label_Tutorial: Off", Do("tap First Button_Tutorial"));
		Assert.Contains("label_Tutorial: On", Do("tap First Button_Tutorial"));
		Assert.Contains("label_Tutorial: Off", Do("tap First Button_Tutorial"));
		Assert.Equal(1, WJData.Tutorial);
		Do("tap Zen Select");
		Assert.Equal(0, WJData.Tutorial);
	}

	[Fact]
	public void ChoosingAModeLoadsTheGameInThatMode() {
		string screen = Do("tap Arcade Select", "wait 1");
		Assert.Contains("scene: MainLogic", screen);
		Assert.Contains("> Cell_", screen);
		Assert.Equal(GameMode.Run, WJData.Mode);
	}

	[Fact]
	public void ClassicEndsAfterMaxCountRightTapsAndKeepsTheBestTime() {
		Begin("Classic");
		TapRight(Managers.Self.maxCount);
		string first = Do("wait 1");
		Assert.Contains("newScore", first);
		float best = PlayerPrefs.GetFloat("minTime", 0);
		// The tolerance allows for the label rounding the time.
		Assert.Equal(best, float.Parse(Showing("label_NewScore").GetComponent<UILabel>().text), 0.0011f);

		Do("tap Managers Button_Resume");
		// A 0.05 s wait after each tap makes this run slower, so the best time kept from the first
		// run must not change.
		TapRight(Managers.Self.maxCount, 0.05f);
		string second = Do("wait 1");
		Assert.Contains("result", second);
		Assert.Contains("label_HighScore_Finish: " + best + "\"", second);
		Assert.Equal(best, PlayerPrefs.GetFloat("minTime", 0));
	}

	[Fact]
	public void AWrongTapGlintsAndEndsTheGame() {
		Begin("Classic");
		Cell wrong = WrongCell();
		// The check falls 0.2 s after the tap, while the cell is still glinting.
		Do("tap " + wrong.gameObject.name + " Click", "wait 0.2");
		Assert.NotEqual(Managers.Self.color_False, wrong.mSprite.color);
		string dead = Do("wait 4");
		// The dead background covers the 640x960 screen with a little to spare.
		Assert.Contains("mSpriteBG_Dead 643x963 at 0,0", dead);
		Assert.Contains("failed", dead);

		Do("tap Managers Button_Return", "wait 0.1");
		// A wrong tap in Zen ends the game without the "failed" text; a single right tap on 2
		// scores 2.
		dead = LoseZen(1);
		Assert.DoesNotContain("failed", dead);
		Assert.Contains("label_Score_Finish: 2", dead);
	}

	[Fact]
	public void ZenAddsEachNumberAndStopsAtTheTotalTime() {
		Begin("Zen");
		TapRight(3);
		string end = Do("wait " + (Managers.Self.totalTime_TimeMode + 1));
		// Zen adds up the numbers tapped: 2 + 4 + 8 = 14.
		Assert.Contains("label_Score_Finish: 14", end);
		Assert.Contains("Chartboost: interstitial at Item Store", end);
		Assert.Equal(14, PlayerPrefs.GetInt("maxScore", 0));
	}

	[Fact]
	public void ArcadeScrollsAndStopsWhenARowPassesUntapped() {
		Begin("Arcade");
		TapRight(2);
		float y = Managers.Self.cellParent.localPosition.y;
		Do("wait 0.2");
		Assert.True(Managers.Self.cellParent.localPosition.y < y);
		string end = Do("wait 8");
		// The two taps score 2 + 4 = 6, and the game then ends when an untapped row scrolls past.
		Assert.Contains("label_Score_Finish: 6", end);
		Assert.Equal(6, PlayerPrefs.GetInt("maxRunScore", 0));
	}

	[Fact]
	public void ClassicTutorialLeadsThreeStepsThenCloses() {
		string screen = Begin("Classic", true);
		Assert.Contains("label_Text: " + Managers.Self.note1, screen);
		// The tutorial finger lines up with the cell the player should tap.
		Assert.Equal(Program.NextCell().transform.position.x, Managers.Self.finger.position.x);
		Do("tap " + WrongCell().gameObject.name + " Click", "wait 5");
		// While the tutorial runs, a wrong tap does not end the game.
		Assert.Null(Showing("mSpriteBG_Dead"));
		TapRight(1);
		Assert.Contains("label_Text: " + Managers.Self.note2, Do("wait 0.5"));
		TapRight(1);
		Assert.Contains("label_Text: " + Managers.Self.note3, Do("wait 0.5"));
		TapRight(1);
		Assert.DoesNotContain("tutorialPanel", Do("wait 0.5"));
		Assert.Equal(0, WJData.Tutorial);
	}

	[Fact]
	public void ResumeStartsAFreshGridAndReturnGoesToTheMenu() {
		LoseZen(2);
		string fresh = Do("tap Managers Button_Resume");
		Assert.DoesNotContain("infoPanel_Finish", fresh);
		Assert.DoesNotContain("mSpriteBG_Dead", fresh);
		// Resume starts the run again from 2.
		Assert.Equal("2", Program.NextCell().label.text);
		Assert.Contains("scene: First", Do("tap Managers Button_Return"));
	}

	[Fact]
	public void TestButtonPlaysMaxCountRightTaps() {
		Begin("Classic");
		// The wait covers maxCount automatic taps at testInterval each, with two seconds to spare.
		string end = Do("tap Managers Button_Test", "wait " + (Managers.Self.maxCount * Managers.Self.testInterval + 2));
		Assert.Equal(Managers.Self.maxCount, Managers.Self.curCount);
		Assert.Contains("newScore", end);
	}

	[Fact]
	public void MoreGamesAndRateReachChartboostAndTheRateUrl() {
		Assert.Contains("Chartboost: more apps", Do("tap First Button_MoreGame"));
		Assert.Contains("OpenURL " + First.Self.rateURL, Do("tap First Button_Rate"));
	}

	[Fact]
	public void TheRunGoesUpTo2048ThenDownThenUpAgain() {
		Begin("Classic");
		// The numbers double from 2 up to 2048, halve back down to 2, then double again.
		Assert.Equal("2 4 8 16 32 64 128 256 512 1024 2048 1024 512 256 128 64 32 16 8 4 2 4 8", string.Join(" ", TapRight(23)));
	}

	[Fact]
	public void WrongNumbersNeverEqualTheRightOne() {
		Begin("Zen");
		Cell cell = WrongCell();
		foreach (NumberMode mode in new[] { NumberMode.M2, NumberMode.D2, NumberMode.Random }) {
			List<NumberMode> modes = new List<NumberMode> { mode };
			cell.SetErrorNumber(ref modes, 2);
			// With 2 as the right number, M2 gives 4, D2 gives 1 and Random gives 3, so none of
			// them is 2.
			Assert.Equal(mode == NumberMode.M2 ? "4" : mode == NumberMode.D2 ? "1" : "3", cell.label.text);
		}
	}

	[Fact]
	public void TapsOnTheStoneRowATappedCellOrALaterRowChangeNothing() {
		Begin("Classic");
		// The cell with an empty label one row below the next is the stone row.
		Cell stone = At(-1, string.Empty);
		TapRight(1);
		// The cells tried are the stone, the 2 already tapped (now one row down) and the 8 one row
		// above the new next row. None of them may add to the count or end the game; the "on the
		// screen" check confirms each tap reached a cell.
		foreach (Cell cell in new[] { stone, At(-1, "2"), At(1, "8") }) {
			Assert.DoesNotContain("on the screen", Do("tap " + cell.gameObject.name + " Click", "wait 5"));
			Assert.Equal(1, Managers.Self.curCount);
			Assert.Null(Showing("infoPanel_Finish"));
		}
	}

	[Fact]
	public void FacebookLogsInFirstThenPostsTheTitleAndScore() {
		LoseZen(1);
		// No session is valid yet, so the first tap only logs in; the second tap posts the title
		// and score.
		string login = Do("tap Managers Button_FaceBook");
		Assert.Contains("Facebook: logged in, asked for email", login);
		Assert.DoesNotContain("posted", login);
		Assert.Contains("Facebook: posted \"Zen 2\"", Do("tap Managers Button_FaceBook"));
	}

	[Fact]
	public void LeaderboardListsANewZenBest() {
		LoseZen(2);
		Do("tap Managers Button_Return");
		// LoseZen(2) scores 2 + 4 = 6, which the leaderboard stub lists under the maxScore board.
		Assert.Contains("  maxScore: 6", Do("tap First Button_Leaderboard"));
	}

	[Fact]
	public void TheDifficultyChosenSetsTheRows() {
		Do("pick 6", "tap Zen Select", "wait 1");
		// 960 / 6 = 160 pixels per row, less the border between rows.
		Assert.Equal(960 / 6 - Managers.Self.cellBorderY, Program.NextCell().Height);
	}
}

/*
 * Drives the real scene builders and command parser in-process against the static Engine.
 * Assertions cover what the scripts print to output and error, which objects are active via
 * GameObject.Find, and which texture and text each shows; two tests run the built player as a
 * separate process. The constructor redirects the console and resets the time scale, the pause
 * flag and the stored prefs, since Engine, Time, PauseScript.paused and PlayerPrefs outlive each
 * test in one process.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the scripts through the player's scenes and commands, frame by frame in the engine stand-in.
/// The engine's state is static, so every test stays in this one class, which xunit runs a test at a time.
/// The README lists where each tap lands.
/// </summary>
public class GameTests {

	/// <summary>
	/// xunit creates a new instance for each test, so each test sees only the output written during
	/// that test.
	/// </summary>
	readonly StringWriter screen = new StringWriter(), log = new StringWriter();

	public GameTests () {

		Console.SetOut(screen);
		Console.SetError(log);
		Time.timeScale = 1;
		PauseScript.paused = false;
		// This also empties PlayerPrefs.txt, which is likely the same file a child player process
		// reads, since Player.dll is loaded from this same base directory.
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Do never calls Show, so in-process tests capture only what the scripts themselves print.
	/// </summary>
	static void Play (params string[] commands) {

		foreach (string command in commands) Program.Do(command);
	}

	/// <summary>
	/// GameObject.Find searches only active objects, so Assert.Null means the object is hidden or
	/// destroyed.
	/// </summary>
	static GameObject Find (string name) { return GameObject.Find(name); }
	static string Text (string name) { return Find(name).GetComponent<GUIText>().text; }
	/// <summary>
	/// This throws if the object is inactive, because Find then returns null.
	/// </summary>
	static string Texture (string name) { return Find(name).guiTexture.texture.name; }

	static void StartRound () {

		Program.Boot(1);
		// The centre tap falls inside the Start button's rect.
		Play("tap 400 240");
	}

	// Runs the built player as a process, as a person starts it, and returns what it printed.
	static string Player (string input) {

		// Starts the built player with dotnet from the test output directory.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
		};
		using (Process player = Process.Start(start)) {

			// Draining standard error in the background keeps the child from blocking on a full
			// error pipe while its output is read to the end.
			player.StandardError.ReadToEndAsync();
			player.StandardInput.Write(input);
			// Closing standard input makes ReadLine return null, which ends the player's loop.
			player.StandardInput.Close();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void CourtesyScreenOpensTheStudiosAndOkLoadsTheGame () {

		Program.Boot(0);
		// This point is outside every GUITexture rect and misses all three spheres, so nothing
		// prints.
		Play("tap 50 450");
		Assert.Equal("", screen.ToString());

		Play("tap 200 300", "tap 600 300");
		Assert.Equal("OpenURL: http://www.studio-north.example\nOpenURL: http://www.studio-south.example\n", screen.ToString());

		// The courtesy raycast ignores colliders farther than 100 units.
		GameObject ok = Find("OK");
		// At z 200 the sphere's front lies 180 units from the camera at z -10; at z 50 it lies 30
		// units away.
		ok.transform.position = new Vector3(400, 120, 200);
		Play("tap 400 120");
		Assert.Equal(0, Application.loadedLevel);

		ok.transform.position = new Vector3(400, 120, 50);
		Play("tap 400 120");
		Assert.Equal("texOkHover", ok.renderer.material.mainTexture.name);
		// LoadLevel only queues the level, and the queued load runs at the end of the tap's frame.
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find("Start"));
	}

	[Fact]
	public void SettingsStartOnAndTheCheckboxesStoreAndDriveTheMusic () {

		Program.Boot(1);
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("texChecked", Texture("MusicCheck"));
		Assert.Equal("texChecked", Texture("SoundCheck"));
		Assert.True(Find("Music").audio.isPlaying);

		// 620,160 lies in MusicCheck (600..640 by 140..180), and 620,100 lies in SoundCheck
		// (600..640 by 80..120).
		Play("tap 620 160", "tap 620 100");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("texUnchecked", Texture("MusicCheck"));
		Assert.Equal("texUnchecked", Texture("SoundCheck"));
		Assert.False(Find("Music").audio.isPlaying);

		Play("tap 620 160");
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal("texChecked", Texture("MusicCheck"));
		Assert.True(Find("Music").audio.isPlaying);
	}

	[Fact]
	public void SettingsSurviveARestartOfThePlayer () {

		// The first run taps OK to reach the game and unchecks music; the second run sees only
		// what PlayerPrefs.txt kept.
		Player("tap 400 120\ntap 620 160\n");
		string again = Player("tap 400 120\n");
		Assert.Contains("gui MusicCheck: texUnchecked", again);
		Assert.Contains("gui SoundCheck: texChecked", again);
		Assert.DoesNotContain("audio: play music", again);
	}

	[Fact]
	public void StartShowsTheGameplayAndHidesTheMenu () {

		Program.Boot(1);
		GameObject start = Find("Start");
		Play("tap 400 240");

		Assert.Equal("texStartHover", start.guiTexture.texture.name);
		foreach (string shown in new[] { "Player", "Crosshair", "SpidersSlow", "SpidersFast", "PlayPause", "Shoot" }) Assert.NotNull(Find(shown));
		foreach (string hidden in new[] { "Tutorial", "Start", "MusicText", "MusicCheck", "SoundText", "SoundCheck", "Developer", "Exit" }) Assert.Null(Find(hidden));
		Assert.EndsWith("ad: banner removed\n", screen.ToString());
	}

	[Fact]
	public void TheCountdownIsRoundedStopsAtZeroAndEndsInGameOver () {

		StartRound();
		// 1.9 seconds is 95 frames.
		Play("wait 1.9");
		Assert.Equal("TIME LEFT:\n30", Text("Timer"));

		// Counting since 2 s after the start: 2.6 s are left.
		Play("wait 27.5");
		// Displaying 3 when 2.6 seconds remain shows the value is rounded, not truncated.
		Assert.Equal("TIME LEFT:\n3", Text("Timer"));

		Play("wait 3");
		Assert.Equal("TIME LEFT:\n0", Text("Timer"));
		// Gameplay is still shown at zero; the menu returns only after the further wait.
		Assert.NotNull(Find("Shoot"));

		Play("wait 4");
		Assert.Equal("TIME LEFT:\n0", Text("Timer"));
		foreach (string shown in new[] { "GameOver", "Restart", "MusicText", "MusicCheck", "SoundText", "SoundCheck", "Tutorial", "Developer", "Exit" }) Assert.NotNull(Find(shown));
		foreach (string hidden in new[] { "Player", "Crosshair", "Shoot", "Reload", "PlayPause" }) Assert.Null(Find(hidden));
	}

	[Fact]
	public void TheBannerShowsOnTheMenuAndTheInterstitialAtGameOver () {

		StartRound();
		Play("wait 37");
		// Picks the ad lines out of all output, in the order they were printed.
		string[] ads = Array.FindAll(screen.ToString().Split('\n'), line => line.StartsWith("ad:"));
		Assert.Equal(new[] { "ad: banner shown", "ad: interstitial requested", "ad: banner removed", "ad: banner shown", "ad: interstitial shown" }, ads);
	}

	[Fact]
	public void ShootingASpiderBleedsKillsAndScoresIt () {

		StartRound();
		Play("wait 1");
		GameObject spider = Find("RedSpider0");
		// 730,90 lies in Shoot (680..780 by 40..140), clear of Reload's 560..660.
		Play("tap 730 90");

		// Firing removes the highest-numbered bullet icon first.
		Assert.Null(Find("Bullet4"));
		Assert.NotNull(Find("Bullet3"));
		Assert.Equal(spider.transform, Find("Blood(Clone)").transform.parent);
		Assert.True(spider.animation.IsPlaying("death1"));
		Assert.Null(Find("RedSpiders2"));
		Assert.NotNull(Find("RedSpiders1"));
		Assert.Equal("SCORE:\n10", Text("Score"));
		Assert.EndsWith("audio: one shot gunshot\naudio: one shot spider\n", screen.ToString());

		// A second shot at the dying spider neither scores nor removes an icon.
		Play("tap 730 90");
		Assert.Equal("SCORE:\n10", Text("Score"));
		Assert.NotNull(Find("RedSpiders1"));

		// The dead spider survives 1.9 more seconds but is gone 0.2 seconds later.
		Play("wait 1.9");
		Assert.NotNull(Find("RedSpider0"));
		Play("wait 0.2");
		Assert.Null(Find("RedSpider0"));

		GameObject black = Find("BlackSpider1");
		Play("tap 730 90");
		Assert.True(black.animation.IsPlaying("death2"));
		Assert.Null(Find("BlackSpiders1"));
		Assert.NotNull(Find("BlackSpiders0"));
		Assert.Equal("SCORE:\n20", Text("Score"));

		// The next black spider, shot while the first is dying, removes the next icon.
		black.transform.position = Find("RedSpider2").transform.position = new Vector3(0, 0, 30);
		Play("tap 730 90");
		Assert.Null(Find("BlackSpiders0"));
		Assert.Equal("SCORE:\n30", Text("Score"));
	}

	[Fact]
	public void EverySpiderShotRemovesTheLastIconOfItsColourAndThenTheWallIsHit () {

		StartRound();
		// Five shots use all five bullets; each 2.1-second wait lets the shot spider be destroyed
		// before the next shot.
		for (int i = 0; i < 5; i++) Play("tap 730 90", "wait 2.1");
		Assert.Equal("SCORE:\n50", Text("Score"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("SpiderRed"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("SpiderBlack"));
		foreach (string icon in new[] { "RedSpiders0", "RedSpiders1", "RedSpiders2", "BlackSpiders0", "BlackSpiders1" }) Assert.Null(Find(icon));

		// 610,90 taps Reload, and the next shot reaches the wall, whose name goes to the log.
		Play("tap 610 90", "tap 730 90");
		Assert.Contains("\nWall\n", log.ToString());
		Assert.Equal("SCORE:\n50", Text("Score"));
	}

	[Fact]
	public void FiveShotsEmptyTheGunUntilReload () {

		StartRound();
		Play("tap 730 90", "tap 730 90", "tap 730 90", "tap 730 90", "tap 730 90");
		Assert.Equal("texGunBan", Texture("Shoot"));
		Assert.NotNull(Find("Reload"));
		string score = Text("Score");

		Play("tap 730 90");
		Assert.Contains("Need Reload", log.ToString());
		Assert.Equal(score, Text("Score"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));

		Play("tap 610 90");
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Bullet").Length);
		Assert.Null(Find("Reload"));
		Assert.Equal("texGun", Texture("Shoot"));
	}

	[Fact]
	public void TheRoundStartsWithAnIconPerSpiderAndNoScore () {

		StartRound();
		Assert.Equal("SCORE:\n0", Text("Score"));
		// The assertion's precision of 3 compares to three decimal places, so the icons sit at x
		// 188, 238 and 288.
		for (int i = 0; i < 3; i++) Assert.Equal(188 + i * 50, Find("RedSpiders" + i).guiTexture.GetScreenRect().x, 3);
		for (int i = 0; i < 2; i++) Assert.Equal(188 + i * 50, Find("BlackSpiders" + i).guiTexture.GetScreenRect().x, 3);
		Assert.Null(Find("RedSpiders3"));
		Assert.Null(Find("BlackSpiders2"));
	}

	[Fact]
	public void PauseByBackKeyOrButtonFreezesTheRoundAndTheMusic () {

		StartRound();
		Play("wait 3", "tap 730 90", "back");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("texPlayBtn", Texture("PlayPause"));
		string timer = Text("Timer");

		// With timeScale 0, frames add no time and skip FixedUpdate, so coroutines, timed destroys
		// and the countdown all stand still.
		Play("wait 5");
		Assert.EndsWith("audio: pause music\n", screen.ToString());
		Assert.Equal(timer, Text("Timer"));
		Assert.NotNull(Find("RedSpider0"));

		Play("back");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("texPauseBtn", Texture("PlayPause"));
		Assert.EndsWith("audio: play music\n", screen.ToString());

		// 765,445 lies inside PlayPause (740..790 by 420..470).
		Play("tap 765 445");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("texPlayBtn", Texture("PlayPause"));
		// After resuming, 2 seconds let the spider's pending destroy come due.
		Play("tap 765 445", "wait 2");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Find("RedSpider0"));
	}

	[Fact]
	public void RestartAfterGameOverReloadsTheScene () {

		StartRound();
		Play("wait 1", "tap 730 90", "wait 36");
		GameObject restart = Find("Restart");
		// Restart has the same rect as Start, so the centre tap hits it.
		Play("tap 400 240");

		Assert.Equal("texRestartHover", restart.guiTexture.texture.name);
		Assert.Null(Find("GameOver"));
		Assert.Equal("TIME LEFT:\n30", Text("Timer"));
		// A second centre tap starts a new round on the reloaded scene.
		Play("tap 400 240");
		Assert.Equal("SCORE:\n0", Text("Score"));
	}

	[Fact]
	public void ExitQuitsThePlayer () {

		// The taps hit OK, then Exit (660..780 by 20..60). Exit sets Engine.quit, so the third
		// command is never read and only three screens print.
		string output = Player("tap 400 120\ntap 720 40\ntap 400 240\n");
		Assert.Contains("gui Exit: texExit ", output);
		Assert.Equal(3, output.Split("-- screen").Length - 1);
	}

	[Fact]
	public void TheDeveloperPanelOpensWithItsCameraAndItsOkClosesThem () {

		Program.Boot(1);
		// 80,40 lies inside the Developer button's rect of 20..140 by 20..60.
		Play("tap 80 40");
		Assert.Equal("texDeveloper", Texture("Developer"));
		Assert.NotNull(Find("DeveloperPanel"));
		Assert.NotNull(Find("Developer Camera"));

		GameObject ok = Find("PanelOK");
		// The panel's OK sphere is hit by the main camera's ray, since the developer camera is
		// untagged.
		Play("tap 400 100");
		Assert.Equal("texOkHover", ok.renderer.material.mainTexture.name);
		Assert.Null(Find("DeveloperPanel"));
		Assert.Null(Find("Developer Camera"));
	}

	[Fact]
	public void ThePanelLinksOpenTheStudios () {

		Program.Boot(1);
		Play("tap 80 40", "tap 250 100", "tap 550 100");
		Assert.EndsWith("OpenURL: http://www.studio-north.example\nOpenURL: http://www.studio-south.example\n", screen.ToString());
	}

	[Fact]
	public void AppPauseIsLogged () {

		Program.Boot(1);
		Play("background", "foreground");
		Assert.EndsWith("on app pause = True\non app pause = False\n", log.ToString());
	}

	[Fact]
	public void SoundOffSilencesTheShots () {

		Program.Boot(1);
		// Sound is unchecked before starting; the shot still scores but prints no one-shot line.
		Play("tap 620 100", "tap 400 240", "tap 730 90");
		Assert.Equal("SCORE:\n10", Text("Score"));
		Assert.DoesNotContain("one shot", screen.ToString());
	}
}

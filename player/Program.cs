/*
 * Builds the game's two scenes in code by registering one builder per level with Engine, boots
 * level 0, then reads commands from standard input one line at a time. Each command becomes engine
 * input: taps, the back key, waits or pause messages. After each command it prints every active
 * object's text, GUITexture rect and collider position. The loop ends at end of input, or once
 * Engine.quit is set, which Application.Quit does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the two scenes from the scripts, as the scene files would, loads the first and
/// plays typed commands through the engine stand-in, printing what the screen shows after each.
/// </summary>
public static class Program {

	static void Main () {

		// Running one frame after the load lets every new script get Start before the first screen
		// is printed.
		Boot(0);
		Show();

		string line;
		// Engine.quit is checked before reading, so a command that quits stops the loop without
		// consuming another line; ReadLine returns null at end of input.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {

			Do(line);
			Show();
		}
	}

	/// <summary>
	/// Registers the scenes, loads one and runs its first frame.
	/// </summary>
	public static void Boot (int level) {

		// Clearing keeps exactly two entries when Boot runs again, as the tests do once per test;
		// the list position is the level index that Load and LoadLevel(string) use.
		Engine.scenes.Clear();
		Engine.scenes.Add(new KeyValuePair<string, Action>("DeveloperCourtesy", Courtesy));
		Engine.scenes.Add(new KeyValuePair<string, Action>("PlayGame", PlayGame));

		// Load kills every existing object and drops pending destroys and coroutines before
		// running the builder, so each boot starts from an empty world.
		Engine.Load(level);
		Engine.Frame();
	}

	public static void Do (string line) {

		// Words must be separated by single spaces: an extra space yields an empty word that
		// float.Parse rejects, and a missing argument throws IndexOutOfRangeException; a blank
		// line falls to the usage message.
		string[] words = line.Trim().Split(' ');

		switch (words[0]) {
		// X and Y share one pixel space with the GUITexture insets and world positions; for
		// example, tap 400 240 lands inside Start's rect of 350..450 by 210..270.
		case "tap": Engine.Tap(Number(words[1]), Number(words[2])); break;
		case "back": Engine.Key(KeyCode.Escape); break;
		// Engine.Wait runs round(seconds / 0.02) frames, so wait 1.9 runs 95 frames.
		case "wait": Engine.Wait(Number(words[1])); break;
		// The message reaches every MonoBehaviour on an active object that has a method of that
		// name; the others are skipped.
		case "background": Engine.SendToAll("OnApplicationPause", true); break;
		case "foreground": Engine.SendToAll("OnApplicationPause", false); break;
		default: Console.WriteLine("commands: tap X Y, back, wait SECONDS, background, foreground"); break;
		}
	}

	/// <summary>
	/// Invariant culture makes "1.9" parse the same whatever the machine's locale.
	/// </summary>
	static float Number (string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Objects are listed in creation order, since Active filters the engine's list without
	/// sorting, and one object can print up to three lines.
	/// </summary>
	static void Show () {

		Console.WriteLine("-- screen");

		foreach (GameObject go in Engine.Active()) {

			GUIText text = go.GetComponent<GUIText>();
			// Newlines in the text are escaped so that each item stays on one output line.
			if (text) Console.WriteLine("text {0}: {1}", go.name, text.text.Replace("\n", "\\n"));

			if (go.guiTexture) {

				Rect r = go.guiTexture.GetScreenRect();
				Console.WriteLine("gui {0}: {1} at {2:0},{3:0} size {4:0}x{5:0}", go.name, go.guiTexture.texture.name, r.x, r.y, r.width, r.height);
			}

			if (go.GetComponent<Collider>()) {

				Vector3 p = go.transform.position;
				// The renderer's texture name is appended only when there is a renderer, which
				// lets the OK buttons show their hover swap.
				Console.WriteLine("object {0} at {1:0},{2:0},{3:0}{4}", go.name, p.x, p.y, p.z, go.renderer ? " " + go.renderer.material.mainTexture.name : "");
			}
		}
	}

	/// <summary>
	/// A 1x1 texture carrying only a name, so Show and the tests can tell which texture a script
	/// has set.
	/// </summary>
	static Texture2D Tex (string name) { return new Texture2D(1, 1) { name = name }; }

	static GameObject NewCamera (string name, string tag) {

		GameObject go = new GameObject(name);
		go.tag = tag;
		// Rays from this camera start at z -10 and run along +z through the tapped x and y, so a
		// collider's depth sets which object is hit first.
		go.transform.position = new Vector3(400, 240, -10);
		go.AddComponent<Camera>();
		return go;
	}

	static GameObject Text (string name, string text) {

		GameObject go = new GameObject(name);
		go.AddComponent<GUIText>().text = text;
		return go;
	}

	// A GUITexture with no scale, so that its pixel inset is its screen rect.
	static GameObject Gui (string name, Texture tex, float x, float y, float width, float height) {

		// With position zero and scale zero, GetScreenRect reduces to the inset; for example, an
		// inset of 350, 210, 100, 60 gives a rect spanning x 350..450 and y 210..270.
		GameObject go = new GameObject(name);
		go.transform.localScale = new Vector3(0, 0, 0);
		GUITexture gui = go.AddComponent<GUITexture>();
		gui.texture = tex;
		gui.pixelInset = new Rect(x, y, width, height);
		return go;
	}

	// An object with a collider, its size in world units, which are pixels on the screen.
	static GameObject Body (string name, string tag, float x, float y, float z, float size, GameObject parent) {

		// The collider's radius is half the size, so 60 gives 30. Setting a parent makes the body
		// inactive whenever the parent is inactive, through activeInHierarchy.
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(size, size, size);
		go.AddComponent<Collider>();
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	static void Courtesy () {

		GameObject cam = NewCamera("Main Camera", "MainCamera");
		cam.AddComponent<DevScene>();

		// OK is a sphere of radius 30 at z 50, so the camera ray at 400,120 meets its front 30
		// units from z -10.
		GameObject ok = Body("OK", "ok", 400, 120, 50, 60, null);
		Body("North", "bestsolutions", 200, 300, 50, 60, null);
		Body("South", "conceptapps", 600, 300, 50, 60, null);

		DeveloperCourtesy courtesy = cam.AddComponent<DeveloperCourtesy>();
		courtesy.texOk = Tex("texOk");
		courtesy.texOkHover = Tex("texOkHover");
		courtesy.goOk = ok;
		// The renderer starts with texOk, so a change to texOkHover is visible in the printout.
		ok.AddComponent<Renderer>().material.mainTexture = courtesy.texOk;
	}

	static void PlayGame () {

		// Only the first camera is tagged MainCamera, so Camera.main and tap raycasts use it even
		// while the developer camera is shown.
		NewCamera("Main Camera", "MainCamera");
		GameObject devCam = NewCamera("Developer Camera", "Untagged");
		devCam.SetActive(false);

		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };

		Texture2D texChecked = Tex("texChecked"), texPauseBtn = Tex("texPauseBtn"), texGun = Tex("texGun");

		GameObject timer = Text("Timer", "");
		GameObject gameOver = Text("GameOver", "GAME OVER");
		GameObject score = Text("Score", "");
		GameObject tutorial = Gui("Tutorial", Tex("texTutorial"), 200, 300, 400, 100);
		GameObject start = Gui("Start", Tex("texStart"), 350, 210, 100, 60);
		GameObject restart = Gui("Restart", Tex("texRestart"), 350, 210, 100, 60);
		GameObject musicTxt = Text("MusicText", "MUSIC");
		GameObject musicCheck = Gui("MusicCheck", texChecked, 600, 140, 40, 40);
		GameObject soundTxt = Text("SoundText", "SOUND");
		GameObject soundCheck = Gui("SoundCheck", texChecked, 600, 80, 40, 40);
		GameObject developer = Gui("Developer", Tex("texDeveloperButton"), 20, 20, 120, 40);
		GameObject exit = Gui("Exit", Tex("texExitButton"), 660, 20, 120, 40);

		GameObject playPause = Gui("PlayPause", texPauseBtn, 740, 420, 50, 50);
		GameObject crosshair = Gui("Crosshair", Tex("texCrosshair"), 380, 220, 40, 40);
		GameObject shoot = Gui("Shoot", texGun, 680, 40, 100, 100);
		GameObject reload = Gui("Reload", Tex("texReload"), 560, 40, 100, 100);
		GameObject player = new GameObject("Player");
		GameObject gun = new GameObject("MachineGun_01");
		gun.transform.parent = player.transform;
		gun.AddComponent<Animator>();
		gun.AddComponent<AudioSource>();

		// Spiders on the line through the screen centre, nearest first, and a wall behind them.
		GameObject spidersSlow = new GameObject("SpidersSlow"), spidersFast = new GameObject("SpidersFast");
		// Even indexes become red under SpidersSlow and odd ones black under SpidersFast, giving
		// three red and two black. They sit at z 20, 30, 40, 50 and 60 with radius 5, so a centre
		// ray hits RedSpider0 first.
		for (int i = 0; i < 5; i++) {

			bool red = i % 2 == 0;
			Body((red ? "RedSpider" : "BlackSpider") + i, red ? "SpiderRed" : "SpiderBlack", 400, 240, 20 + i * 10, 10, red ? spidersSlow : spidersFast).AddComponent<Animation>();
		}
		// The wall has radius 200 at z 300, so a centre ray that misses every spider hits it 110
		// units from the camera.
		Body("Wall", "Untagged", 400, 240, 300, 400, null);
		GameObject blood = new GameObject("Blood");

		GameObject panel = new GameObject("DeveloperPanel");
		GameObject panelOk = Body("PanelOK", "Untagged", 400, 100, 50, 60, panel);
		panelOk.AddComponent<Renderer>().material.mainTexture = Tex("texOk");
		Body("PanelNorth", "Untagged", 250, 100, 50, 60, panel).AddComponent<BestWebsite>();
		Body("PanelSouth", "Untagged", 550, 100, 50, 60, panel).AddComponent<ConceptWebsite>();

		// Hiding a parent also hides its children, so the spiders, the gun and the panel's buttons
		// all start hidden.
		foreach (GameObject hidden in new GameObject[] { devCam, gameOver, restart, playPause, crosshair, shoot, reload, player, spidersSlow, spidersFast, panel }) {
			hidden.SetActive(false);
		}

		// Start runs in object-creation order during the first frame, so the controller's Start
		// runs before the one on Settings.
		HT_GameController controller = new GameObject("GameController").AddComponent<HT_GameController>();
		controller.timeLeft = 30;
		controller.timerText = timer.GetComponent<GUIText>();
		controller.gameOverText = gameOver;
		controller.restartButton = restart;
		controller.startButton = start;
		controller.exitButton = exit;
		controller.goMusicCheck = musicCheck;
		controller.goSoundCheck = soundCheck;
		controller.goMusicTxt = musicTxt;
		controller.goSoundTxt = soundTxt;
		controller.goPlayPause = playPause;
		controller.goMyPlayer = player;
		controller.goSpidersSlow = spidersSlow;
		controller.goSpidersFast = spidersFast;
		controller.goCrosshair = crosshair;
		controller.goShoot = shoot;
		controller.goDeveloperButton = developer;
		controller.goTutorial = tutorial;
		controller.goReload = reload;

		Setting setting = new GameObject("Settings").AddComponent<Setting>();
		setting.goSound = soundCheck;
		setting.goMusic = musicCheck;
		setting.texChecked = texChecked;
		setting.texUnchecked = Tex("texUnchecked");
		setting.goAudio = music;

		// Each button script sits on its own GUITexture object, because MouseDown sends
		// OnMouseDown only to the scripts of the object that was hit.
		HT_StartGame startGame = start.AddComponent<HT_StartGame>();
		startGame.gameController = controller;
		startGame.texStartHover = Tex("texStartHover");
		restart.AddComponent<PlayAgain>().texRestartHover = Tex("texRestartHover");
		exit.AddComponent<Exit>().texExit = Tex("texExit");

		DeveloperButton developerButton = developer.AddComponent<DeveloperButton>();
		developerButton.camDev = devCam.GetComponent<Camera>();
		developerButton.texDeveloper = Tex("texDeveloper");
		developerButton.goDev = panel;
		OkDeveloperCourtesy okDeveloper = panelOk.AddComponent<OkDeveloperCourtesy>();
		okDeveloper.camDev = devCam.GetComponent<Camera>();
		okDeveloper.texOkHover = Tex("texOkHover");
		okDeveloper.goDev = panel;

		PauseScript pause = playPause.AddComponent<PauseScript>();
		pause.texPlayBtn = Tex("texPlayBtn");
		pause.texPauseBtn = texPauseBtn;
		pause.goPlayPause = playPause;
		pause.goMusic = music;

		ShootGuiButton shootButton = shoot.AddComponent<ShootGuiButton>();
		shootButton.texBullet = Tex("texBullet");
		shootButton.texGun = texGun;
		shootButton.texGunBan = Tex("texGunBan");
		shootButton.goReload = reload;

		// MyGun is on a child of Player, so it receives no messages until Player is activated.
		MyGun myGun = gun.AddComponent<MyGun>();
		myGun.tfmCrosshair = crosshair.transform;
		myGun.goSpider = spidersSlow;
		myGun.goParticleBlood = blood;
		myGun.scoreText = score.GetComponent<GUIText>();
		myGun.scoreValue = 10;
		myGun.texSpider = Tex("texSpider");
		myGun.texSpiderB = Tex("texSpiderB");
		myGun.texShoot = Tex("texShoot");
		myGun.adoGun = new AudioClip { name = "gunshot" };
		myGun.adoSpider = new AudioClip { name = "spider" };
	}
}

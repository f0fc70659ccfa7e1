/*
 * Tests the race scenes by passing Run a script of commands such as StartRace, drive, wait, crash
 * and screen clicks. Each test then checks the loaded level, the car, the GameController state and
 * the labels and log lines that Engine recorded. Tests that depend on sound, high score or the
 * garage dictionary set those PlayerPrefs before the race starts. Game and Lives are looked up
 * again on every read, so they follow whichever scene is loaded after PlayAgain, Home or a title
 * start.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

/// <summary>
/// Races reached from the garage; the clicks are screen pixels on the 1024x768 screen.
/// </summary>
public class RaceTests : GameTest {

	/// <summary>
	/// Buttons on the game-over and title screens, shared by several tests.
	/// </summary>
	const string PlayAgain = "click 750 620", Home = "click 120 690", SoundButton = "click 150 674";

	/// <summary>
	/// The lookup runs on every read, so after a restart it returns the new controller; the
	/// title-screen test relies on this with NotSame.
	/// </summary>
	static GameController Game { get { return Object.FindObjectOfType<GameController> (); } }

	/// <summary>
	/// A race starts with 3 lives, and each crash command removes one.
	/// </summary>
	static int Lives { get { return Car.GetComponent<CollisionDetect> ().lives; } }

	[Fact]
	public void StartRaceCarriesTheChosenCarWithItsLook () {
		// The garage reads its setup from dict1; colorInt 1 is expected to show up in the race as
		// a red body.
		PlayerPrefs.SetString ("dict1", "carNo:1,colorInt:1,rimInt:0,decalInt:0");
		Run ("SelectNextCar");
		var chosen = Car;
		Run ("StartRace 2");
		Assert.Equal (2, Application.loadedLevel);
		Assert.Null (Garage);
		Assert.Same (chosen, Car);
		Assert.Equal (new Color (1, 0, 0, 1), Body.color);
	}

	[Theory]
	[InlineData (1, 1)]
	[InlineData (3, 0)]
	public void RaceStartsOnTheSpotWithPartsOnAndTheLevelsOwnMusic (int level, int sound) {
		// Level 1 with sound on must play only lvl1music; level 3 with sound off must play none.
		PlayerPrefs.SetInt ("sound", sound);
		Run ("StartRace " + level);
		Assert.Equal (GameObject.Find ("StartSpot").transform.position, Car.transform.position);
		Assert.True (Car.GetComponent<CarUserControl> ().enabled && Car.GetComponent<CollisionDetect> ().enabled && Car.GetComponent<MotorGUI> ().enabled && Car.GetComponent<CarAudio> ().enabled);
		Assert.All (new[] { "Timer", "CarControls", "AIcar1", "AIcar2", "AIcar3", "path1", "path2", "path3" }, name => Assert.NotNull (GameObject.Find (name)));
		Assert.Same (Car.transform, Object.FindObjectOfType<AutoCam> ().Target);
		Assert.Equal (3, Lives);
		Assert.Equal (0f, Car.GetComponent<CarController> ().score);
		Assert.Equal ("Play", Game.GameState);
		var ads = AdsControl.Instance;
		var tracks = new[] { ads.lvl1music, ads.lvl2music, ads.lvl3music, ads.lvl4music };
		for (int i = 0; i < 4; i++) {
			// For sound 1 and level 1 only i = 0 expects playing; with sound 0 every track expects
			// silence.
			Assert.Equal (sound == 1 && i == level - 1, tracks[i].isPlaying);
		}
	}

	[Fact]
	public void HudShowsTheGrowingScoreAndSpeedAndSwitchesTheCamera () {
		Run ("StartRace 1", "drive 50", "wait 1");
		var score = int.Parse (Engine.Labels.Last ());
		Run ("wait 1");
		// One more second of driving must raise the score in the last label by more than 40.
		Assert.True (int.Parse (Engine.Labels.Last ()) > score + 40);
		Assert.Equal (0.5f, Object.FindObjectOfType<MotorCamera> ().curRotation);
		// This top-right button swaps AutoCam and FreeLookCam and destroys the one not in use.
		Run ("click 960 40");
		Assert.Equal ("FreeLookCam", Camera.main.gameObject.name);
		Assert.Null (GameObject.Find ("AutoCam"));
		Run ("click 960 40");
		Assert.Equal ("AutoCam", Camera.main.gameObject.name);
		Assert.Null (GameObject.Find ("FreeLookCam"));
	}

	[Fact]
	public void TheLastLifeCrashedEndsTheRaceOnce () {
		// Two crashes leave one life and the race goes on; the third crash ends it.
		Run ("StartRace 1", "crash", "crash");
		Assert.Equal ("Play", Game.GameState);
		Assert.Equal (1, Lives);
		Run ("crash");
		Assert.True (Game.CrashSound.isPlaying);
		Assert.Equal ("GameOver", Game.GameState);
		Assert.Contains ("Game Over", Engine.Labels);
		Assert.Null (GameObject.Find ("CarControls"));
		// A crash after game over still removes a life but must not post to the leaderboard again.
		Run ("crash");
		Assert.Equal (0, Lives);
		Assert.Single (Engine.Log, line => line.StartsWith ("leaderboard"));
	}

	[Fact]
	public void TimeRunningOutEndsTheRaceAndPlayAgainStartsAFullClock () {
		Run ("StartRace 1", "wait 59");
		Assert.Equal ("Play", Game.GameState);
		Run ("wait 2");
		Assert.Equal ("GameOver", Game.GameState);
		// Game over from time-out plays no crash sound, unlike game over from a crash.
		Assert.False (Game.CrashSound.isPlaying);
		Run (PlayAgain, "wait 1");
		Assert.Equal ("Play", Game.GameState);
	}

	[Theory]
	[InlineData (1000, 1000)]
	[InlineData (100, 125)]
	public void GameOverKeepsABeatenHighScoreATenthInCoinsAndReportsTheScore (int stored, int highscore) {
		PlayerPrefs.SetInt ("HighScore", stored);
		Run ("StartRace 1");
		Car.GetComponent<CarController> ().score = 125;
		Run ("crash", "crash", "crash");
		Assert.Equal (highscore, PlayerPrefs.GetInt ("HighScore"));
		Assert.Equal (highscore, Game.highscore);
		Assert.Equal (1012, PlayerPrefs.GetInt ("Coins"));
		Assert.EndsWith ("Free.highscore: 125", Engine.Log.Single (line => line.StartsWith ("leaderboard")));
	}

	[Fact]
	public void APaidGameOverShowsNoAdAndReportsToThePaidBoard () {
		Run ("StartRace 1");
		Game.PaidVersion = true;
		for (int i = 0; i < 30; i++) {
			// The state is reset to Play each time so that every Timeover call counts as a new
			// game over.
			Game.GameState = "Play";
			Game.Timeover ();
		}
		Assert.DoesNotContain ("ad shown", Engine.Log);
		Assert.Contains (Engine.Log, line => line.EndsWith ("Paid.highscore: 0"));
	}

	[Fact]
	public void HomeGoesBackToTheGarageWithoutTheRaceCar () {
		Run ("StartRace 1");
		var raceCar = Car;
		var ads = AdsControl.Instance;
		Run ("crash", "crash", "crash", Home);
		Assert.Equal (0, Application.loadedLevel);
		// Unity's overloaded == treats a destroyed object as null, which Assert.Null would not
		// detect.
		Assert.True (raceCar == null);
		Assert.Null (GameObject.Find ("Timer"));
		Assert.Same (ads, AdsControl.Instance);
		Assert.False (ads.lvl1music.isPlaying);
		Assert.Equal ("Car0", Car.name);
	}

	[Fact]
	public void PlayAgainRestartsTheLevelWithTheSameCar () {
		// Driving first gives the car a score, so the restart can be seen to clear it.
		Run ("StartRace 2", "drive 30", "wait 1", "drive 0");
		var car = Car;
		Run ("crash", "crash", "crash", PlayAgain);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Same (car, Car);
		Assert.Equal ("Play", Game.GameState);
		Assert.Equal (3, Lives);
		Assert.Equal (0f, Car.GetComponent<CarController> ().score);
	}

	[Fact]
	public void TitleScreenTogglesTheSoundShowsAnAdAndPlays () {
		Run ("StartRace 1");
		var game = Game;
		var music = game.GetComponent<AudioSource> ();
		// Setting the state by hand reaches the title screen's buttons.
		game.GameState = "Title";
		Run (SoundButton);
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
		Assert.False (music.isPlaying);
		Run (SoundButton);
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.True (music.isPlaying);
		Run ("click 700 700");
		Assert.Contains ("ad shown", Engine.Log);
		// Starting from the title screen must bring a new GameController in Play state.
		Run ("click 700 520");
		Assert.NotSame (game, Game);
		Assert.Equal ("Play", Game.GameState);
	}
}

/*
 * Runs the garage level through the same command path the console host uses, and checks the saved
 * state and the scene after each step. GameTest gives every test a fresh engine with empty
 * PlayerPrefs. The static helpers look up the player car, its body material and the
 * GarageController anew on each call. Coins, looks and prices come from the costs Scenes sets up:
 * 1000 starting coins, looks costing 0, 300 and 5000.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh with empty PlayerPrefs, runs its first frame, then passes the
/// player's commands through the host.
/// </summary>
public abstract class GameTest {

	/// <summary>
	/// Restart drops the in-memory PlayerPrefs and reads the file again, so DeleteAll must come
	/// after it. DeleteAll clears the prefs and writes the emptied file. Only then does the first
	/// Frame run Awake and Start.
	/// </summary>
	protected GameTest () {
		Engine.Build = Scenes.Build;
		Engine.Restart ();
		PlayerPrefs.DeleteAll ();
		Engine.Frame ();
	}

	/// <summary>
	/// Program.Run runs a frame after each command, and a second one when a level was loaded.
	/// </summary>
	protected static void Run (params string[] commands) {
		foreach (var command in commands) {
			Program.Run (command);
		}
	}

	/// <summary>
	/// Engine.Prefab takes the car prefabs out of the scene, so this finds only the copy placed in
	/// it.
	/// </summary>
	protected static GameObject Car { get { return GameObject.FindGameObjectWithTag ("Player"); } }

	/// <summary>
	/// Renderer.material is made once per renderer and kept, so reads here see what the garage set
	/// on the same renderer.
	/// </summary>
	protected static Material Body { get { return Car.transform.FindChild ("Body").GetComponent<Renderer> ().material; } }

	protected static GarageController Garage { get { return Object.FindObjectOfType<GarageController> (); } }
}

public class GarageTests : GameTest {

	static string[] OpenPanels {
		// GameObject.Find searches only active objects under active parents. The result keeps this
		// list's order, not the order the panels were opened.
		get { return new[] { "MainMenu", "LevelSelect", "CarStats", "CarSelect", "ColorSelect", "DecalSelect", "RimsSelect", "UpgradesSelect", "PurchaseBar" }.Where (name => GameObject.Find (name) != null).ToArray (); }
	}

	/// <summary>
	/// FindChild walks children whether or not they are active.
	/// </summary>
	static string PriceText { get { return Garage.PurchaseBar.transform.FindChild ("PriceText").GetComponent<Text> ().text; } }

	[Fact]
	public void FirstStartGivesCoinsSoundMainMenuAndTheIdleCarInSilence () {
		Assert.Equal (1000, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Assert.Equal ("1000 coins", Garage.CoinsCounterText.text);
		Assert.Equal (new[] { "MainMenu" }, OpenPanels);
		var ads = AdsControl.Instance;
		// Scenes starts all four tracks playing, so this checks that the first frame paused each
		// of them.
		Assert.False (ads.lvl1music.isPlaying || ads.lvl2music.isPlaying || ads.lvl3music.isPlaying || ads.lvl4music.isPlaying);
		Assert.Equal ("Car0", Car.name);
		Assert.Equal (Garage.CarSpot.transform.position + Vector3.up * 0.5f, Car.transform.position);
		Assert.Equal (Garage.colors[0].color, Body.color);
		Assert.False (Car.GetComponent<CollisionDetect> ().enabled || Car.GetComponent<MotorGUI> ().enabled);
		// Every car has a Timer child, so null means it is inactive or under an inactive parent.
		Assert.Null (GameObject.Find ("Timer"));
	}

	[Fact]
	public void CarChoiceWrapsBothWaysAndEachCarLoadsItsOwnLook () {
		// Going back from car 0 wraps to car 1, the last of the two prefabs. Its look comes from
		// this entry: colour 1, Rim2 and Decal1.
		PlayerPrefs.SetString ("dict1", "carNo:1,colorInt:1,rimInt:2,decalInt:1");
		Run ("SelectPrevCar");
		Assert.Equal ("Car1", Car.name);
		Assert.Equal (Garage.colors[1].color, Body.color);
		Assert.Equal ("Rim2", Car.transform.FindChild ("Wheel_RF").GetChild (0).gameObject.name);
		Assert.Equal ("Decal1", Body.GetTexture ("_DecalMap").name);
		Run ("SelectNextCar");
		Assert.Equal ("Car0", Car.name);
		Assert.Equal (Garage.colors[0].color, Body.color);
	}

	[Fact]
	public void ColorMenuOpensItsPanelsAndPaintsTheSwatches () {
		Run ("ShowColorMenu");
		Assert.Equal (new[] { "CarStats", "CarSelect", "ColorSelect" }, OpenPanels);
		var swatches = Garage.ColorSelect.transform.FindChild ("ColorBar/Sliding Area");
		for (int i = 0; i < Garage.colors.Length; i++) {
			Assert.Equal (Garage.colors[i].color, swatches.GetChild (i).GetComponent<Image> ().color);
		}
		// PlayClipAtPoint logs "sound: " plus the clip name, and Scenes names each clip after its
		// field.
		Assert.Equal ("sound: clickSound", Engine.Log.Last ());
	}

	[Fact]
	public void PaintPreviewsThenIsCancelledBoughtOrRefusedForTooFewCoins () {
		Run ("ShowColorMenu", "chooseColor 1");
		Assert.Equal (Garage.colors[1].color, Body.color);
		Assert.Equal (new[] { "CarStats", "ColorSelect", "PurchaseBar" }, OpenPanels);
		Assert.Equal ("300", PriceText);
		Run ("CancelPurchase");
		Assert.Equal (Garage.colors[0].color, Body.color);
		Run ("chooseColor 1", "AcceptPurchase");
		// 1000 starting coins minus the 300 cost of colour 1 leaves 700.
		Assert.Equal (700, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal ("carNo:0,colorInt:1,rimInt:0,decalInt:0", PlayerPrefs.GetString ("dict0"));
		// Colour 2 costs 5000, more than the 700 left, so the coins and dict0 stay as they were.
		Run ("chooseColor 2", "AcceptPurchase");
		Assert.Equal ("sound: errorSound", Engine.Log.Last ());
		Assert.Equal (700, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal ("carNo:0,colorInt:1,rimInt:0,decalInt:0", PlayerPrefs.GetString ("dict0"));
		Run ("CancelPurchase");
		Assert.Equal (Garage.colors[1].color, Body.color);
	}

	[Fact]
	public void RimsGoOnEveryWheelWithTheLeftOnesTurned () {
		Run ("ShowRimsMenu", "chooseRim 1");
		Assert.Equal ("300", PriceText);
		foreach (var wheel in GameObject.FindGameObjectsWithTag ("CarRim")) {
			Assert.False (wheel.GetComponent<MeshRenderer> ().enabled);
			Assert.Equal ("Rim1", wheel.transform.GetChild (0).gameObject.name);
			// The first child is the rim copy, and its child is the RimMesh. Turning Vector3.left
			// by that mesh's world rotation gives x = +1 on wheels named with "_L" and -1 on the
			// others, to three decimals.
			var facing = wheel.transform.GetChild (0).GetChild (0).rotation * Vector3.left;
			Assert.Equal (wheel.name.Contains ("_L") ? 1 : -1, facing.x, 3);
		}
		Run ("AcceptPurchase");
		Assert.Equal (700, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (1, Car.GetComponent<CarCustomSettings> ().rimInt);
	}

	[Fact]
	public void DecalsPreviewAndSellAndFreeOnesAreSavedAtOnce () {
		Run ("ShowDecalMenu", "chooseDecal 1");
		Assert.Equal ("Decal1", Body.GetTexture ("_DecalMap").name);
		Assert.Equal ("300", PriceText);
		// Decal 0 costs nothing, so choosing it closes the purchase bar and saves dict0 without a
		// further charge.
		Run ("AcceptPurchase", "chooseDecal 0");
		Assert.False (Garage.PurchaseBar.activeSelf);
		Assert.Equal ("carNo:0,colorInt:0,rimInt:0,decalInt:0", PlayerPrefs.GetString ("dict0"));
		Assert.Equal (700, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void LookAndCoinsStayOverANewStart () {
		Run ("SelectNextCar", "ShowColorMenu", "chooseColor 1", "AcceptPurchase");
		// This restart has no DeleteAll, so only what was written to the prefs file survives.
		Engine.Restart ();
		Engine.Frame ();
		Run ("SelectNextCar");
		Assert.Equal (Garage.colors[1].color, Body.color);
		Assert.Equal ("700 coins", Garage.CoinsCounterText.text);
	}

	[Fact]
	public void CameraCirclesTheCar () {
		var camera = Camera.main.transform;
		var before = camera.position - Garage.CarSpot.transform.position;
		// With deltaTime 1/60 the loop runs 599 frames and Run adds one more, so 600 frames or 10
		// seconds pass.
		Run ("wait 10");
		var after = camera.position - Garage.CarSpot.transform.position;
		Assert.Equal (before.magnitude, after.magnitude, 1);
		Assert.True ((after - before).magnitude > 3);
	}
}

using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Makes the objects of each level that Unity's scene files would hold: the garage is level 0, the
/// race levels 1 to 4. There is no art: clips and textures are blank, styles are left out.
/// </summary>
public static class Scenes {

	public static void Build (int level) {
		if (level == 0) {
			Garage ();
		} else {
			Race ();
		}
	}

	static GameObject Child (GameObject parent, string name) {
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Audio sources play on awake, as Unity's do unless told otherwise.
	/// </summary>
	static AudioSource Track (GameObject owner) {
		var track = owner.AddComponent<AudioSource> ();
		track.Play ();
		return track;
	}

	static void Garage () {
		var ads = new GameObject ("AdsControl").AddComponent<AdsControl> ();
		ads.lvl1music = Track (ads.gameObject);
		ads.lvl2music = Track (ads.gameObject);
		ads.lvl3music = Track (ads.gameObject);
		ads.lvl4music = Track (ads.gameObject);

		var garage = new GameObject ("GarageController").AddComponent<GarageController> ();
		// The spot, the panels and the six clips, each named as its field.
		foreach (var field in typeof (GarageController).GetFields ()) {
			if (field.FieldType == typeof (GameObject)) {
				field.SetValue (garage, new GameObject (field.Name));
			}
			if (field.FieldType == typeof (AudioClip)) {
				field.SetValue (garage, new AudioClip { name = field.Name });
			}
		}
		garage.CoinsCounterText = new GameObject ("CoinsCounterText").AddComponent<Text> ();
		Child (garage.PurchaseBar, "PriceText").AddComponent<Text> ();

		var camera = new GameObject ("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3 (0, 2, -6);
		camera.AddComponent<Camera> ();
		camera.AddComponent<GarageCamera> ().target = garage.CarSpot.transform;

		garage.CarPrefabs = new[] { Car (0), Car (1) };

		// The first of each look is free, the second costs less than the starting coins, the
		// third more.
		int[] costs = { 0, 300, 5000 };
		Color[] paints = { new Color (1, 1, 1, 1), new Color (1, 0, 0, 1), new Color (0, 0, 1, 1) };
		var swatches = Child (Child (garage.ColorSelect, "ColorBar"), "Sliding Area");
		var looks = Engine.Prefab (new GameObject ("Looks"));
		garage.colors = new PaintColor[3];
		garage.rims = new RimWheel[3];
		garage.decals = new CarDecal[3];
		for (int i = 0; i < 3; i++) {
			Child (swatches, "Swatch" + i).AddComponent<Image> ();
			garage.colors[i] = looks.AddComponent<PaintColor> ();
			garage.colors[i].color = paints[i];
			garage.colors[i].cost = costs[i];
			var rim = Engine.Prefab (new GameObject ("Rim" + i));
			Child (rim, "RimMesh");
			garage.rims[i] = rim.AddComponent<RimWheel> ();
			garage.rims[i].cost = costs[i];
			garage.decals[i] = looks.AddComponent<CarDecal> ();
			garage.decals[i].texture = new Texture { name = "Decal" + i };
			garage.decals[i].cost = costs[i];
		}
	}

	static GameObject Car (int carNo) {
		var car = new GameObject ("Car" + carNo) { tag = "Player" };
		car.AddComponent<CarCustomSettings> ().carNo = carNo;
		car.AddComponent<CarController> ();
		car.AddComponent<CarUserControl> ();
		car.AddComponent<CarAudio> ();
		car.AddComponent<CollisionDetect> ();
		car.AddComponent<MotorGUI> ();
		car.AddComponent<ObjectResetter> ();
		Child (car, "Timer");
		var body = Child (car, "Body");
		body.tag = "CarBody";
		body.AddComponent<MeshRenderer> ();
		foreach (var name in new[] { "Bullet350Wheel_LF", "Bullet350Wheel_LB", "Wheel_RF", "Wheel_RB" }) {
			var wheel = Child (car, name);
			wheel.tag = "CarRim";
			wheel.AddComponent<MeshRenderer> ();
		}
		return Engine.Prefab (car);
	}

	static void Race () {
		var game = new GameObject ("GameController").AddComponent<GameController> ();
		Track (game.gameObject);
		game.CrashSound = game.gameObject.AddComponent<AudioSource> ();
		game.Buttonclicksound = new AudioClip { name = "Buttonclicksound" };
		game.x1 = 1100;
		game.y1 = 1500;
		// The controls, AI cars and paths, off until the race starts; the player's car is found.
		foreach (var field in typeof (GameController).GetFields ()) {
			if (field.FieldType == typeof (GameObject) && field.Name != "Car") {
				var part = new GameObject (field.Name);
				part.SetActive (false);
				field.SetValue (game, part);
			}
		}
		game.CarControls.AddComponent<MotorCamera> ().cameraSwitchView = new Transform[2];

		var startSpot = new GameObject ("StartSpot") { tag = "StartSpot" };
		startSpot.transform.position = new Vector3 (40, 0, 10);

		var rig = new GameObject ("CameraRig");
		var autoCam = Child (rig, "AutoCam");
		var freeLookCam = Child (rig, "FreeLookCam");
		autoCam.AddComponent<AutoCam> ();
		freeLookCam.AddComponent<FreeLookCam> ();
		foreach (var view in new[] { autoCam, freeLookCam }) {
			view.tag = "MainCamera";
			view.AddComponent<Camera> ();
		}
	}
}

using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Does the host's part that Unity would: starts the game on level 0, then reads the player's
/// commands from standard input, one a line, runs the frames and prints what the player sees.
/// </summary>
public static class Program {

	public static void Main () {
		Engine.Build = Scenes.Build;
		Engine.Restart ();
		Engine.Frame ();
		System.Console.WriteLine (Show ());
		string line;
		while ((line = System.Console.ReadLine ()) != null) {
			if (line.Trim () != "") {
				Run (line);
				System.Console.WriteLine (Show ());
			}
		}
		// Unity writes PlayerPrefs when the game quits.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Carries out one command, then runs a frame, and the new level's first one after a load.
	/// </summary>
	public static void Run (string command) {
		var words = command.Split (' ', System.StringSplitOptions.RemoveEmptyEntries);
		var player = GameObject.FindGameObjectWithTag ("Player");
		switch (words[0]) {
		case "click":
			Engine.Click = new Vector3 (float.Parse (words[1]), float.Parse (words[2]), 0);
			break;
		case "drive":
			player.GetComponent<CarController> ().CurrentSpeed = float.Parse (words[1]);
			break;
		case "crash":
			player.SendMessage ("OnCollisionEnter", new Collision ());
			break;
		case "wait":
			for (int frame = 1; frame < float.Parse (words[1]) / Time.deltaTime; frame++) {
				Engine.Frame ();
			}
			break;
		default:
			// A garage button calls GarageController's public method, with its number if it takes one.
			var button = typeof (GarageController).GetMethod (words[0]);
			if (button == null) {
				System.Console.WriteLine ("unknown command: " + words[0]);
				return;
			}
			button.Invoke (Object.FindObjectOfType<GarageController> (), words.Skip (1).Select (word => (object)int.Parse (word)).ToArray ());
			break;
		}
		if (Engine.Frame ()) {
			Engine.Frame ();
		}
	}

	/// <summary>
	/// The garage's open panels, coins, price and car, or the race's view and GUI labels.
	/// </summary>
	static string Show () {
		var garage = Object.FindObjectOfType<GarageController> ();
		if (garage == null) {
			var controls = Object.FindObjectOfType<MotorCamera> ();
			var speed = controls == null ? "" : ", speed bar " + controls.curRotation;
			return "view: " + Camera.main.gameObject.name + speed + "\n" + string.Join (" | ", Engine.Labels);
		}
		var panels = new[] { garage.MainMenu, garage.LevelSelect, garage.CarStats, garage.CarSelect, garage.ColorSelect, garage.DecalSelect, garage.RimsSelect, garage.UpgradesSelect, garage.PurchaseBar };
		var shown = "panels: " + string.Join (", ", panels.Where (panel => panel.activeSelf).Select (panel => panel.name)) + "\n" + garage.CoinsCounterText.text;
		if (garage.PurchaseBar.activeSelf) {
			shown += ", price " + garage.PurchaseBar.transform.FindChild ("PriceText").GetComponent<Text> ().text;
		}
		var car = GameObject.FindGameObjectWithTag ("Player").transform;
		var look = car.FindChild ("Body").GetComponent<Renderer> ().material;
		return shown + "\ncar: " + car.gameObject.name + ", paint " + look.color + ", rims " + car.FindChild ("Bullet350Wheel_LF").GetChild (0).gameObject.name + ", decal " + look.GetTexture ("_DecalMap").name;
	}
}

using UnityEngine;

/// <summary>
/// The race HUD: shows the lives and the time left, and ends the race when the time runs out.
/// The time counts from the level's load, so playing again starts a full clock.
/// </summary>
public class MotorGUI : MonoBehaviour {

	public GameController gc;
	public bool gameover;
	public float raceTime = 60;

	void Update () {
		if (!gameover && Time.timeSinceLevelLoad >= raceTime) {
			gameover = true;
			gc.Timeover ();
		}
	}

	void OnGUI () {
		GUI.Label (new Rect (20, 20, 300, 60), "Lives: " + GetComponent<CollisionDetect> ().lives);
		GUI.Label (new Rect (20, 80, 300, 60), "Time: " + (int)Mathf.Max (0, raceTime - Time.timeSinceLevelLoad));
	}
}

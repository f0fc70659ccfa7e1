using UnityEngine;

/// <summary>
/// Each crash of the player's car costs a life; when none is left the race is over, and later
/// crashes count for nothing.
/// </summary>
public class CollisionDetect : MonoBehaviour {

	public GameController gc;
	public int lives;
	public bool gameover;

	void OnCollisionEnter (Collision collision) {
		if (gameover) {
			return;
		}
		lives--;
		if (lives <= 0) {
			gameover = true;
			gc.GameOver ();
		}
	}
}

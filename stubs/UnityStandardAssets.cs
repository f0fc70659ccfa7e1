// Stand-in for Unity's Standard Assets (the car, camera and utility scripts), which need the real
// engine: only the members that the game's scripts call, with the plain behaviour they rely on.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car {

	/// <summary>
	/// While enabled, adds the distance driven to score; the host's drive input sets CurrentSpeed.
	/// </summary>
	public class CarController : MonoBehaviour {

		public float score;
		public float CurrentSpeed;

		void FixedUpdate () {
			score += CurrentSpeed * Time.deltaTime;
		}

		/// <summary>
		/// There are no wheel colliders to place the tyres on.
		/// </summary>
		public void PosTyres () {
		}
	}

	public class CarUserControl : MonoBehaviour { }

	public class CarAudio : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility {

	/// <summary>
	/// Puts the object back in the pose that InitResetter recorded, once the delay is over.
	/// </summary>
	public class ObjectResetter : MonoBehaviour {

		Vector3 position;
		Quaternion rotation;
		float resetTime = -1;

		public void InitResetter () {
			position = transform.position;
			rotation = transform.rotation;
		}

		public void DelayedReset (float delay) {
			resetTime = Time.timeSinceLevelLoad + delay;
		}

		void Update () {
			if (resetTime >= 0 && Time.timeSinceLevelLoad >= resetTime) {
				resetTime = -1;
				transform.position = position;
				transform.rotation = rotation;
			}
		}
	}
}

namespace UnityStandardAssets.Cameras {

	/// <summary>
	/// Keeps the target that it is given; there is no view to move.
	/// </summary>
	public abstract class AbstractTargetFollower : MonoBehaviour {

		public Transform Target { get; private set; }

		public void SetTarget (Transform newTransform) {
			Target = newTransform;
		}
	}

	public class AutoCam : AbstractTargetFollower { }

	public class FreeLookCam : AbstractTargetFollower { }
}

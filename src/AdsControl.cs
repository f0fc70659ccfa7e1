using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The one instance that holds the four level tracks and shows ads. It is kept over level loads;
/// a second copy, from the garage being built again, removes itself.
/// </summary>
public class AdsControl : MonoBehaviour {

	public static AdsControl Instance;

	public AudioSource lvl1music;
	public AudioSource lvl2music;
	public AudioSource lvl3music;
	public AudioSource lvl4music;

	void Awake () {
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void showAds () {
		Advertisement.Show ();
	}
}

using UnityEngine;

/// <summary>
/// One rim model, instantiated onto each wheel; the cost is in coins.
/// </summary>
public class RimWheel : MonoBehaviour {

	public int cost;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

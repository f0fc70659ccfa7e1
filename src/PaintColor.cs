using UnityEngine;

/// <summary>
/// One buyable paint; the cost is in coins, and zero means free.
/// </summary>
public class PaintColor : MonoBehaviour {

	public Color color;
	public int cost;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

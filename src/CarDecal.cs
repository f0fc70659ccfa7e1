using UnityEngine;

/// <summary>
/// One buyable decal, set as the body's "_DecalMap" texture; the cost is in coins, and zero means
/// free.
/// </summary>
public class CarDecal : MonoBehaviour {

	public Texture texture;
	public int cost;
}

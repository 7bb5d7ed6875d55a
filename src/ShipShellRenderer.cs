using UnityEngine;

/// <summary>
/// Adds no behaviour, since Start and Update have no body.
/// </summary>
public class ShipShellRenderer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

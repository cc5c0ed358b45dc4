using UnityEngine;

public class CrossMove : MonoBehaviour {

	/// <summary>
	/// Restores full size each time the crosshair is shown, undoing any leftover scaling.
	/// </summary>
	void OnEnable(){
		transform.localScale = Vector3.one;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
				
	}
}

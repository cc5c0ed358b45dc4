using UnityEngine;

public class LightaRotation : MonoBehaviour {
    public GameObject light;
    public float speed;
	
    // Update is called once per frame
    void Update () {
        // Unscaled time keeps the light spinning while the game is paused: 10 * speed degrees per
        // second about z.
        light.transform.Rotate(new Vector3(0,0,10)* Time.unscaledDeltaTime *speed);

    }
}
